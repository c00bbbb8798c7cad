/*
 * Snaps its object to the world origin when it wakes.
 */
using UnityEngine;

public class BuiPositionSetup : MonoBehaviour {

    public Transform cam;

    void Awake () {
      transform.position = Vector3.zero;
    }

}
