/*
 * Groups the event message, selection, picture and dissolve widgets; Update copies the focus of
 * the message, picture and select widgets into the public flags each frame, and Ffocus stays true
 * while any of those three has focus.
 */
using UnityEngine;

public class EventMenu : BuMonoBehaviour
{
	public BuiMessage message;
	public BuiSelect select;
	public BuiPicture picture;
	public Dissolve dissolve;

	// event Manager と syncしてください
	public bool FmessageFocus;
	public bool FselectFocus;
	public bool FpictureFocus;
	public bool FdissolveFocus;

	public bool Ffocus {
		get {
			return message.Ffocus || picture.Ffocus || select.Ffocus;
		}
	}

	public void Setup ()
	{
		StopAllCoroutines ();
	}

	public void Terminate ()
	{
		message.Terminate ();
		picture.Terminate ();
	}

	public void Hide ()
	{
	}

	public void Show ()
	{
	}







	public void MessageSetup (string t)
	{
		message.Setup (t);
		// The flag is set at once rather than waiting for the next Update to copy it.
		FmessageFocus = true;
	}

	public void MessageFrame (int i)
	{
	}

	void Awake ()
	{
	}

	// Use this for initialization
	void Start ()
	{		
	}
	
	// Update is called once per frame
	void Update ()
	{
		FmessageFocus = message.Ffocus;
		FpictureFocus = picture.Ffocus;
		FselectFocus = select.Ffocus;
	}
}
