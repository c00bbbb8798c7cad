using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The status menu of the field (menu key): the status and equipment panes, ITEM to equip or take
/// off what the player holds, and SAVE to a new save file or over an existing one.
/// </summary>
public class StatusMenu : Menu
{
	public BuiSelect mainSel;
	public BuiMultipageSelect itemSel;
	public BuiMultipageSelect saveSel;
	public BuiStatus statusWin;
	public BuiEquip equipWin;
	public BuiHelp helpWin;

	PlayerActor playerActor;
	GameManager gm;
	Dictionary<int, ItemEntity> currentItems = new Dictionary<int, ItemEntity> ();
	Dictionary<int, string> currentSave = new Dictionary<int, string> ();

	void Start ()
	{
		Initialize ();
		gm = GameObject.Find ("gameManager").GetComponent<GameManager> ();
		playerActor = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerActor> ();
	}

	public override void Setup ()
	{
		FocusOn ();
		statusWin.Setup ();
		equipWin.Setup ();
		StopAllCoroutines ();
		StartCoroutine ("MainMenu");
	}

	/// <summary>
	/// Closes the menu: every pane is hidden.
	/// </summary>
	public override void Terminate ()
	{
		base.Terminate ();
		foreach (Bui b in guiContainers) {
			b.Hide ();
		}
	}

	IEnumerator MainMenu ()
	{
		mainSel.Setup (new string[]{ "ITEM", "SAVE" }, 0);
		int cIndex = -1;
		while (mainSel.Ffocus) {
			if (cIndex != mainSel.Index ()) {
				cIndex = mainSel.Index ();
				helpWin.Setup (cIndex == 0 ? "もちものをそうびする。" : "ぼうけんをきろくする。");
			}
			yield return Sleep ();
		}
		//---
		if (mainSel.selectedIndex == -1) {
			Debug.Log ("[StatusMain]Cancel");
			Terminate ();
			yield break;
		}
		if (mainSel.selectedIndex == 0) {
			Debug.Log ("[StatusMain]Item selected");
			StartCoroutine ("ItemMenu");
		}
		if (mainSel.selectedIndex == 1) {
			Debug.Log ("[StatusMain]Save selected");
			StartCoroutine ("SaveMenu");
		}
	}

	/// <summary>
	/// What the player holds, by id, with its count; E marks what is worn.
	/// </summary>
	string[] ItemList ()
	{
		currentItems.Clear ();
		List<string> r = new List<string> ();
		int n = 0;
		for (int i = 0; i < gm.ItemCount (); i++) {
			ItemEntity e;
			if (!playerActor.items.TryGetValue (i, out e) || e.count <= 0) {
				continue;
			}
			r.Add (string.Format ("{0}{1,-13}{2,4}", playerActor.CheckEquip (e) ? "E" : " ", e.itemName, e.count));
			currentItems [n++] = e;
		}
		return r.ToArray ();
	}

	IEnumerator ItemMenu ()
	{
		itemSel.Setup (ItemList (), 0);
		int cIndex = -1;
		while (itemSel.Ffocus) {
			if ((cIndex != itemSel.Index ()) && currentItems.Count > 0) {
				cIndex = itemSel.Index ();
				helpWin.Setup (currentItems [cIndex].comment);
			}
			yield return Sleep ();
		}
		//---
		if (itemSel.selectedIndex == -1 || currentItems.Count == 0) {
			itemSel.Hide ();
			StartCoroutine ("MainMenu");
			yield break;
		}
		// Choosing what is worn takes it off.
		playerActor.EquipItem (currentItems [itemSel.selectedIndex]);
		statusWin.Setup ();
		equipWin.Setup ();
		StartCoroutine ("ItemMenu");
	}

	/// <summary>
	/// The save files, then NEW.
	/// </summary>
	string[] SaveList ()
	{
		currentSave.Clear ();
		string[] files = SaveData.SaveList ();
		List<string> r = new List<string> ();
		for (int i = 0; i < files.Length; i++) {
			r.Add (" " + files [i].Replace (".dat", string.Empty));
			currentSave [i] = files [i];
		}
		r.Add (" NEW");
		return r.ToArray ();
	}

	IEnumerator SaveMenu ()
	{
		saveSel.Setup (SaveList (), 0);
		int cIndex = -1;
		while (saveSel.Ffocus) {
			if (cIndex != saveSel.Index ()) {
				cIndex = saveSel.Index ();
				helpWin.Setup (currentSave.ContainsKey (cIndex) ? SaveData.SaveInfo (currentSave [cIndex]) : "あたらしくきろくする。");
			}
			yield return Sleep ();
		}
		//---
		if (saveSel.selectedIndex != -1) {
			if (currentSave.ContainsKey (saveSel.selectedIndex)) {
				Debug.Log ("[StatusMain]Save:" + currentSave [saveSel.selectedIndex]);
				gm.Save (currentSave [saveSel.selectedIndex]);
			} else {
				Debug.Log ("[StatusMain]New save");
				gm.NewSave ();
			}
		}
		saveSel.Hide ();
		StartCoroutine ("MainMenu");
	}
}
