using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays an event's scenario (EventEntity.message) line by line: message pages, *labels and the
/// # commands. FeventWait holds the world while one plays.
/// </summary>
public class EventManager : BuMonoBehaviour
{
	static public bool FeventWait = false;
	/// <summary>
	/// Move scripts started by #action that are still running; Controller.EventAction counts it
	/// down when its script ends.
	/// </summary>
	static public int eventActionIndent = 0;

	EventMenu eventMenu;

	void Awake ()
	{
		eventMenu = GetComponent<EventMenu> ();
	}

	public void Setup (EventEntity e)
	{
		Debug.Log ("[EventManager]Setup:" + e.eventName);
		FeventWait = true;
		eventMenu.Setup ();
		StartCoroutine ("Play", e);
	}

	/// <summary>
	/// The line after the label, or the end when the scenario has no such label.
	/// </summary>
	int Label (List<string> lines, string label)
	{
		int i = lines.FindIndex (l => l.TrimEnd ('\r') == "*" + label);
		if (i == -1) {
			Debug.Log ("[EventManager]no label:" + label);
			return lines.Count;
		}
		return i + 1;
	}

	IEnumerator Play (EventEntity e)
	{
		// The key press that started the event is over before a menu of it takes keys.
		yield return null;
		GameManager gm = GameManager.instance;
		GameState gs = GameState.Instance;
		PlayerActor player = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerActor> ();
		List<string> lines = e.message;
		int pc = 0;
		while (pc < lines.Count) {
			string line = lines [pc++].TrimEnd ('\r');
			if (line == string.Empty || line [0] == '*') {
				continue;
			}
			Debug.Log ("[EventManager]" + line);
			if (line [0] != '#') {
				eventMenu.MessageSetup (line);
				gs.Backlog (line);
				while (eventMenu.message.Ffocus) {
					yield return null;
				}
				continue;
			}
			string[] a = line.Split (' ');
			switch (a [0]) {
			case "#jump":
				pc = Label (lines, a [1]);
				break;
			case "#if":
				if (gs.GetKeyBool (a [1])) {
					pc = Label (lines, a [2]);
				}
				break;
			case "#flag":
				gs.SetKeyBool (a [1], a.Length < 3 || a [2] != "false");
				break;
			case "#select":
				string[] choices = line.Substring (a [0].Length + 1).Split (',');
				string[] texts = new string[choices.Length];
				for (int i = 0; i < choices.Length; i++) {
					texts [i] = choices [i].Split (':') [0];
				}
				eventMenu.select.Setup (texts, 0);
				while (eventMenu.select.Ffocus) {
					yield return null;
				}
				eventMenu.select.Hide ();
				// Cancel goes on below the choice.
				if (eventMenu.select.selectedIndex != -1) {
					pc = Label (lines, choices [eventMenu.select.selectedIndex].Split (':') [1]);
				}
				break;
			case "#picture":
				eventMenu.picture.LayerLoad (a [1], int.Parse (a [2]), float.Parse (a [3]));
				while (eventMenu.picture.Ffocus) {
					yield return null;
				}
				break;
			case "#pictureclear":
				eventMenu.picture.LayerClear (int.Parse (a [1]), float.Parse (a [2]));
				while (eventMenu.picture.Ffocus) {
					yield return null;
				}
				break;
			case "#fadeout":
			case "#fadein":
				if (a [0] == "#fadein") {
					eventMenu.dissolve.Fadein (Color.black);
				} else {
					eventMenu.dissolve.Fadeout (Color.black);
				}
				while (eventMenu.dissolve.Ffocus) {
					yield return null;
				}
				break;
			case "#action":
				eventActionIndent++;
				GameObject.Find (a [1]).SendMessage ("EventAction", a [2]);
				break;
			case "#actionwait":
				while (eventActionIndent > 0) {
					yield return null;
				}
				break;
			case "#send":
				GameObject.Find (a [1]).SendMessage (a [2]);
				break;
			case "#item":
				gm.ItemGetByName (a [1]);
				break;
			case "#itemdel":
				gm.ItemDelByName (a [1]);
				break;
			case "#ifequip":
				if (player.CheckEquip (a [1])) {
					pc = Label (lines, a [2]);
				}
				break;
			case "#ifelixir":
				if (player.HasElixir ()) {
					pc = Label (lines, a [1]);
				}
				break;
			case "#shake":
				gm.CamShake (float.Parse (a [1]));
				break;
			case "#startmenu":
				StartMenu startMenu = FindObjectOfType<StartMenu> ();
				startMenu.Setup ();
				while (startMenu.Ffocus) {
					yield return null;
				}
				break;
			case "#statusmenu":
				StatusMenu statusMenu = FindObjectOfType<StatusMenu> ();
				statusMenu.Setup ();
				while (statusMenu.Ffocus) {
					yield return null;
				}
				break;
			case "#backlogmenu":
				BacklogMenu backlogMenu = FindObjectOfType<BacklogMenu> ();
				backlogMenu.Setup ();
				while (backlogMenu.Ffocus) {
					yield return null;
				}
				break;
			case "#shop":
				ShopMenu shopMenu = FindObjectOfType<ShopMenu> ();
				shopMenu.Setup (a [2].Split (','), a [1]);
				while (shopMenu.Ffocus) {
					yield return null;
				}
				break;
			case "#load":
				player.ParameterBackup ();
				if (a.Length > 3) {
					gs.x = int.Parse (a [2]);
					gs.y = int.Parse (a [3]);
				}
				Application.LoadLevel (a [1]);
				break;
			default:
				Debug.Log ("[EventManager]unknown command:" + line);
				break;
			}
		}
		eventMenu.Terminate ();
		e.Terminate ();
		FeventWait = false;
		Debug.Log ("[EventManager]Terminate:" + e.eventName);
	}
}
