/*
 * Title menu: Start resets GameState and hides the cursor, and Setup runs MainMenu, which offers
 * START, LOAD, CG and QUIT. START and CG set a GameState key and close the menu; LOAD switches to
 * LoadMenu, which lists save files and hands the chosen one to GameManager.Load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class StartMenu : BuMonoBehaviour
{
	public bool Ffocus;
	
	public BuiSelect mainSel;
	public BuiMultipageSelect itemSel;
	public BuiHelp helpWin;
	
	private Dictionary<int, string> currentSave;
	
	private GameManager gm;
	
	void Start ()
	{
		gm = GameObject.Find ("gameManager").GetComponent<GameManager> ();
		Screen.showCursor = false;
		currentSave = new Dictionary<int, string> ();
		GameState.Instance.Initialize ();
	}
	
	public void Setup ()
	{
		Ffocus = true;
		StartCoroutine ("MainMenu");
	}
	
	public void Terminate ()
	{
		Ffocus = false;
		mainSel.Hide ();
	}
	
	IEnumerator MainMenu ()
	{
		yield return Sleep2 ();
		string[] menuItem = new string[]{ "START", "LOAD", "CG", "QUIT" };
		if (!SaveData.HasSavefile ()) {
			// Without any save file the LOAD label gets a leading ~.
			menuItem [1] = "~LOAD";
		}
		mainSel.Setup (menuItem, 0, -1, false);
		Debug.Log ("mainsel setup");
		while (mainSel.Ffocus) {
			yield return Sleep2 ();
		}
		//---
		if (mainSel.selectedIndex == 0) {
			// The choice is passed on only through this key; the menu then closes.
			GameState.Instance.SetKeyBool ("_startstart_", true);
			Terminate ();
			yield break;
		}
		if (mainSel.selectedIndex == 1) {
			Debug.Log ("[StatusMain]Load selected");
			StartCoroutine ("LoadMenu");
		}
		if (mainSel.selectedIndex == 2) {
			GameState.Instance.SetKeyBool ("_startcg_", true);
			Terminate ();
			yield break;
		}
		if (mainSel.selectedIndex == 3) {
			Debug.Log ("[StatusMain]Exit selected");
			Application.Quit ();
		}
	}
	
	/// <summary>
	/// Hides the menu, waits 0.1 seconds, then loads the op1 scene.
	/// </summary>
	IEnumerator _GameStart ()
	{
		Terminate ();
		yield return Sleep2 (0.1f);
		Application.LoadLevel ("op1"); 
	}
	// シーンローカル関数
	string[] LoadList ()
	{
		currentSave.Clear ();
		string[] items = SaveData.SaveList ();
		List<string> r = new List<string> ();
		for (int i = 0; i < items.Length; i++) {
			// Rows show the file name without .dat after a space, so SaveData03.dat shows as
			// SaveData03 with a leading space; currentSave keeps the real name for each row.
			string n = " " + items [i].Replace (".dat", string.Empty);
			r.Add (n);
			currentSave [i] = items [i];
		}
		return r.ToArray ();
	}
	// シーンローカル関数
	IEnumerator LoadMenu ()
	{
		
		string[] savelist = LoadList ();
		itemSel.Setup (savelist, 0);
		helpWin.Setup (string.Empty);
		
		int cIndex = -1;
		while (itemSel.Ffocus) {
			if ((cIndex != itemSel.Index()) && currentSave.Count > 0) {
				// Each cursor move reopens that save file to show its level and time.
				helpWin.Setup (SaveData.SaveInfo (currentSave [itemSel.Index ()]));
				cIndex = itemSel.Index ();
			}
			yield return Sleep2 ();
		}
		//---
		if (itemSel.selectedIndex == -1) {
			itemSel.Hide ();
			helpWin.Hide ();
			StartCoroutine ("MainMenu");
		} else {
			// Confirming with no saves goes back to the main menu.
			if (currentSave.Count <= 0) {
				itemSel.Hide ();
				helpWin.Hide ();
				StartCoroutine ("MainMenu");
			} else { 
				gm.Load (currentSave [itemSel.selectedIndex]);
				Terminate ();
				yield break;
			}
		}
	}
}
