/*
 * Panel with one label; Setup sets its text and shows it.
 */
using UnityEngine;

public class BuiLabel : Bui
{
	public BuiItemLabel label;

	void Start ()
	{
		Initialize ();
	}

	public void Setup (string n)
	{
		label.Setup (n);
		Show ();
	}
}
