/*
 * Draws a translucent magenta tile-sized cube in the Scene view.
 */
using UnityEngine;

public class MoveMarker : BuMonoBehaviour {

	void OnDrawGizmos () {
		transform.Align(16);
		Gizmos.color = new Color(1,0,1,0.3F);
		Gizmos.DrawCube(transform.position, new Vector3(16,16,16));
	}

}
