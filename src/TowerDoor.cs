/*
 * Opening the door removes its whole game object from the scene.
 */
using UnityEngine;

public class TowerDoor : BuMonoBehaviour {
	public void OpenDoor(){
		Destroy(gameObject);
	}
}
