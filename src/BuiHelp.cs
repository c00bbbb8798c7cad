/*
 * Help panel: Setup shows the panel and sets its message text with no callback.
 */
using UnityEngine;

public class BuiHelp : Bui
{
	public BuiItemMessage help;

	public void Setup(string text = "")
	{
		Debug.Log (text);
		Show ();
		help.Setup (text, null);
	}

	void Start ()
	{
		Initialize ();
	}

}
