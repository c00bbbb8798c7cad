/*
 * Message panel: Setup takes focus and passes FocusOff to the message item as its callback. Update
 * toggles visibility on the hide input and copies focus onto the cursor.
 */
using UnityEngine;

public class BuiMessage : Bui
{
	public BuiItemMessage mes;
	public BuiItemCursol cursor;
	public BuiMessage ()
	{
	}
	
	public void Clear ()
	{
		mes.ClearText();
		FocusOff();
	}

	public void Setup (string t)
	{
		FocusOn ();
		mes.Setup (t,FocusOff);
	}

	void Start ()
	{
		Initialize ();
	}

	void Update ()
	{
		if (Ffocus && EventManager.FeventWait && InputManager.messageHide) {
			VisibleToggle ();
		}
		cursor.Focus (Ffocus);
	}

}
