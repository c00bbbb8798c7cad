/*
 * Log panel: Setup takes focus and returns whatever the log item's Setup returns.
 */
using UnityEngine;

public class BuiLog : Bui
{
	public BuiItemLog mes;

	public BuiLog ()
	{
	}

	public int Setup (string[] t)
	{
		FocusOn ();

		return mes.Setup (t);
	}

	void Start ()
	{
		Initialize ();
	}
}
