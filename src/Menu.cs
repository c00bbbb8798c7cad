/*
 * Base for menus: Initialize gathers every child Bui into guiContainers and initializes each,
 * Setup grants focus, and Terminate drops it and stops coroutines; subclasses can override all
 * three.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu : BuMonoBehaviour
{
	[HideInInspector]
	public bool Ffocus;
	[HideInInspector]
	public List<Bui> guiContainers;

	public virtual void Initialize ()
	{
		Bui [] objs = GetComponentsInChildren<Bui> ();
		foreach (Bui e in objs) {
			AddContainer (e);
		}
	}

	public void AddContainer (Bui ct)
	{
		guiContainers.Add (ct);
		ct.Initialize ();
	}

	public virtual void Terminate ()
	{
		Ffocus = false;
		StopAllCoroutines ();
	}

	public void FocusOn ()
	{
		Ffocus = true;
	}

	public void FocusOff ()
	{
		Ffocus = false;
	}

	public virtual void Setup ()
	{
		FocusOn ();
	}
}
