using UnityEngine;

/// <summary>
/// The game's keys. Arrows move; Z acts and selects when pressed; X opens the menu and
/// cancels; C uses the equipped item; A opens the backlog; S hides the message window;
/// LeftControl skips and LeftShift dashes while held.
/// </summary>
public static class InputManager
{
	public static bool act { get { return Input.GetKeyDown (KeyCode.Z); } }
	public static bool select { get { return Input.GetKeyDown (KeyCode.Z); } }
	public static bool menu { get { return Input.GetKeyDown (KeyCode.X); } }
	public static bool item { get { return Input.GetKeyDown (KeyCode.C); } }
	public static bool backlog { get { return Input.GetKeyDown (KeyCode.A); } }
	public static bool messageHide { get { return Input.GetKeyDown (KeyCode.S); } }
	public static bool Fskip { get { return Input.GetKey (KeyCode.LeftControl); } }
	public static bool Fdash { get { return Input.GetKey (KeyCode.LeftShift); } }
	public static bool anykey { get { return Input.anyKeyDown; } }

	/// <summary>
	/// One of Up, Down, Left or Right, in that order when several are held; None without arrows.
	/// </summary>
	public static Dir8 dir4 {
		get {
			if (Input.GetKey (KeyCode.UpArrow)) {return Dir8.Up;}
			if (Input.GetKey (KeyCode.DownArrow)) {return Dir8.Down;}
			if (Input.GetKey (KeyCode.LeftArrow)) {return Dir8.Left;}
			if (Input.GetKey (KeyCode.RightArrow)) {return Dir8.Right;}
			return Dir8.None;
		}
	}

	static Dir8[,] dir8Table = {
		{ Dir8.DownLeft, Dir8.Left, Dir8.UpLeft },
		{ Dir8.Down, Dir8.Neutral, Dir8.Up },
		{ Dir8.DownRight, Dir8.Right, Dir8.UpRight }
	};

	/// <summary>
	/// The held arrows as one of eight directions, diagonals included; Neutral without arrows.
	/// </summary>
	public static Dir8 dir8 {
		get {
			int x = (Input.GetKey (KeyCode.RightArrow) ? 1 : 0) - (Input.GetKey (KeyCode.LeftArrow) ? 1 : 0);
			int y = (Input.GetKey (KeyCode.UpArrow) ? 1 : 0) - (Input.GetKey (KeyCode.DownArrow) ? 1 : 0);
			return dir8Table [x + 1, y + 1];
		}
	}
}
