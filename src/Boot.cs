/*
 * Sends the game straight to the title scene as soon as it starts.
 */
using UnityEngine;

public class Boot : MonoBehaviour
{

	void Start ()
	{
		Application.LoadLevel ("title");
	}
	
	void Update ()
	{
	
	}
}
