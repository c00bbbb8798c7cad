/*
 * Shows the stored backlog in a scrolling window: Setup fills mesWin from the GameState backlog,
 * starts at the last line and runs the MainMenu coroutine, which moves the text one line per Up or
 * Down press until the menu key closes it through Terminate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BacklogMenu : BuMonoBehaviour
{
	public BuiLog mesWin;
	public Transform mes;

	public bool Ffocus;

	int index;

	int lineCount;
	int textHeight = 13;

	public void Setup ()
	{
		Ffocus = true;
		var l = GameState.Instance.backlog.ToArray ();
		lineCount = mesWin.Setup (l) - 1;
		index = Mathf.Max (0, lineCount);
		StopAllCoroutines ();
		StartCoroutine ("MainMenu");
	}

	public void Terminate ()
	{
		Ffocus = false;
		mesWin.Hide ();
	}
	
	IEnumerator MainMenu ()
	{
		while (true) {
			if (InputManager.dir4 == Dir8.Down) {
				index = Mathf.Min (index + 1, lineCount);
			}
			if (InputManager.dir4 == Dir8.Up) {
				index = Mathf.Max (index - 1, 0);
			}
			// Each line is 13 units tall, so index 3 puts the text at y 31.
			mes.localPosition = new Vector3 (0, index * textHeight - 8, 0);
			if (InputManager.menu) {
				break;
			}
			// The scroll keeps its pace; the menu key is read on every frame.
			for (float t = 0f; t < 0.05f && !InputManager.menu; t += Time.deltaTime) {
				yield return null;
			}
		}
		Terminate ();
	}
	
}
