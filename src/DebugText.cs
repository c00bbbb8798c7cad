/*
 * Copies the shared static text into this object's text mesh every frame, so any code can change
 * what it shows through SetText.
 */
using UnityEngine;

public class DebugText : BuMonoBehaviour
{
	public tk2dTextMesh textmesh;

	public static string text = string.Empty;

	public static void SetText (string t)
	{
		text = t;
	}

	void Awake ()
	{
		textmesh = GetComponent<tk2dTextMesh> ();
	}

	
	void Update ()
	{
		textmesh.text = text;
		textmesh.Commit ();
	}
}
