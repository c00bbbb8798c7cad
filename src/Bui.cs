/*
 * Base for UI panels made of child BuiItem components. Initialize gathers and initializes the
 * items, and fades, focus and termination are passed on to every item in guiItems. Ffocus marks
 * the panel as taking input, and Fvisible follows the last fade direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bui : BuAction
{
	public bool Ffocus;
	public bool Fvisible;

	[HideInInspector]
	public List<BuiItem> guiItems;

	public virtual void Initialize ()
	{
		BuiItem[] items = GetComponentsInChildren<BuiItem> ();
		foreach (BuiItem i in items) {
			AddItem (i);	
		}
	}

	public virtual void Terminate ()
	{
		StartCoroutine ("_Terminate");
	}

	private IEnumerator _Terminate ()
	{
		Debug.Log ("[Bui]Terminate");
		Ffocus = false;
		FadeOut (BuiConfig.fadeTime);
		// Items are terminated only after the fade time has passed, counted under the Sleep2 pause
		// flag.
		yield return Sleep2 (BuiConfig.fadeTime);
		foreach (BuiItem i in guiItems) {
			// Null checks skip items whose objects Unity has destroyed, since destroyed objects
			// compare equal to null.
			if (i != null) {
				i.Terminate ();
			}
		}

	}

	public void FocusOn ()
	{
		if (!Fvisible) {
			FadeIn (BuiConfig.fadeTime);
		}
		Ffocus = true;
	}

	public void FocusOff ()
	{
		Ffocus = false;
	}

	public virtual void FadeOut (float dt)
	{
		Fvisible = false;
		foreach (BuiItem i in guiItems) {
			if (i != null) {
				i.FadeOut (dt);
			}
		}
	}

	public virtual void FadeIn (float dt)
	{
		foreach (BuiItem i in guiItems) {
			if (i != null) {
				i.FadeIn (dt);
			}
		}
		Fvisible = true;
	}

	public void VisibleToggle ()
	{
		if (Fvisible) {
			FadeOut (BuiConfig.fadeTime);
		} else {
			FadeIn (BuiConfig.fadeTime);	
		}
	}

	public void AddItem (BuiItem item)
	{
		guiItems.Add (item);
		item.Initialize ();
	}

	public void Show ()
	{
		if (!Fvisible) {
			FadeIn (BuiConfig.fadeTime);
		}
	}

	public void Hide ()
	{
		if (Fvisible) {
			FadeOut (BuiConfig.fadeTime);
		}
	}
}
