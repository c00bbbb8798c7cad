/*
 * Saves and loads the game by binary-serializing a SaveEntity to files one folder above the data
 * path. Save snapshots the GameState dictionaries and the Player object's stats, equipment ids,
 * item counts and tile position; Load reads a file back, asks for the saved scene and writes the
 * values into GameState. Slots are named SaveData00.dat to SaveData99.dat, and a separate
 * clear.dat marks that the game was cleared.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class SaveData
{
	public static void ClearAll ()
	{
		// Only the presence of this file matters; its content is never read here.
		string path = Application.dataPath + "/../" + "clear.dat";
		using (StreamWriter sw = File.CreateText (path)) {
			sw.WriteLine ("AllClear");
		}
	}

	public static bool IsClearAll ()
	{
		string path = Application.dataPath + "/../" + "clear.dat";

		return File.Exists (path);
	}

	public void Save (string n)
	{
		SaveEntity slot = _Save100 ();
		string path = Application.dataPath + "/../" + n;
		BinaryFormatter formatter = new BinaryFormatter ();
		using (FileStream stream = new FileStream (path, FileMode.Create, FileAccess.Write)) {
			formatter.Serialize (stream, slot);
		}
	}

	SaveEntity _Save100 ()
	{
		SaveEntity entity = new SaveEntity ();
		GameState gs = GameState.Instance;
		entity.saveVersion = gs.saveVersion;
		// Dictionaries are copied so later game changes do not alter the snapshot.
		entity.dicBool = new Dictionary<string, bool> (gs.dicBool);
		entity.dicInt = new Dictionary<string, int> (gs.dicInt);
		entity.dicString = new Dictionary<string, string> (gs.dicString);
		PlayerActor e = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerActor> ();
		entity.hp = e.hp;
		entity.exp = e.exp;
		entity.gold = e.gold;
		entity.krm = e.krm;
		// Equipment is stored by item id; _Load100 reads -1 as an empty slot.
		entity.equipA = e.equip.armor.id;
		entity.equipW = e.equip.weapon.id;
		entity.equipS = e.equip.shield.id;
		entity.equipI = e.equip.item.id;
		entity.itemCount = new Dictionary<int, int> ();
		foreach (ItemEntity i in e.items.Values) {
			entity.itemCount [i.id] = i.count;
		}
		// Position is stored in tiles, truncated toward zero: x 40 becomes 2, x -20 becomes -1.
		entity.x = (int)(e.transform.position.x / 16);
		entity.y = (int)(e.transform.position.y / 16);
		entity.sceneLevel = Application.loadedLevelName;
		Debug.Log ("[Save]save");

		return entity;
	}

	public void Load (string n)
	{
		string path = Application.dataPath + "/../" + n;
		BinaryFormatter formatter = new BinaryFormatter ();
		using (FileStream stream = new FileStream (path, FileMode.Open)) {
			// A missing file throws when the stream opens; a null result leaves the state
			// unchanged.
			SaveEntity entity = (SaveEntity)formatter.Deserialize (stream);
			if (entity != null) {
				_Load100 (entity);
			}
		}
	}

	public static string Filename (int i)
	{
		// Two-digit slot number: 7 gives SaveData07.dat.
		return string.Format ("SaveData{0:00}.dat", i);
	}

	void _Load100 (SaveEntity s)
	{
		Application.LoadLevel (s.sceneLevel);

		GameState gs = GameState.Instance;

		gs.dicBool = new Dictionary<string, bool> (s.dicBool);
		gs.dicInt = new Dictionary<string, int> (s.dicInt);
		gs.dicString = new Dictionary<string, string> (s.dicString);
		gs.hp = s.hp;
		gs.exp = s.exp;
		gs.gold = s.gold; 
		gs.krm = s.krm;
		foreach (ItemEntity e in gs.items.Values) {
			// Counts are restored only for items GameState already holds, and each of their ids
			// must be in the saved table.
			e.count = s.itemCount [e.id];
		}
		// Empty equipment slots get a fresh blank item rather than null.
		ItemEntity nothing = ScriptableObject.CreateInstance<ItemEntity> ();
		nothing.Initialize ();
		gs.equip.armor = (s.equipA == -1) ? nothing : gs.items [s.equipA];
		gs.equip.weapon = (s.equipW == -1) ? nothing : gs.items [s.equipW];
		gs.equip.shield = (s.equipS == -1) ? nothing : gs.items [s.equipS];
		gs.equip.item = (s.equipI == -1) ? nothing : gs.items [s.equipI];
		gs.x = s.x;
		gs.y = s.y;
		Debug.Log ("[Save]load");
	}

	public bool NewSave ()
	{
		string[] names = SaveList ();
		// Refuses when 100 or more matching files exist; otherwise writes the lowest free slot, so
		// with 00 and 01 present it writes SaveData02.dat.
		if (names.Length >= 100) {
			Debug.Log ("[SaveData]savefile over 100.");
			return false;
		}
		for (int i = 0; i < 100; i++) {
			string n = Filename (i);
			if (Array.IndexOf (names, n) == -1) {
				Save (n);
				return true;
			}
		}
		return false;
	}

	public static string[] SaveList ()
	{
		string[] names = Directory.GetFiles (Application.dataPath + "/../", "SaveData*.dat");
		List<string> list = new List<string> ();
		foreach (string e in names) {
			list.Add (Path.GetFileName (e));
		}
		// Ordinal sort puts the zero-padded names in slot order.
		list.Sort (StringComparer.Ordinal);
		return list.ToArray ();
	}

	public static string SaveInfo (string n)
	{
		GameManager gm = GameObject.Find ("gameManager").GetComponent<GameManager> ();
		string path = Application.dataPath + "/../" + n;
		BinaryFormatter formatter = new BinaryFormatter ();
		string ret = string.Empty;
		using (FileStream stream = new FileStream (path, FileMode.Open)) {
			SaveEntity entity = (SaveEntity)formatter.Deserialize (stream);
			if (entity != null) {
				// The text is the level derived from the saved experience, a line break and the
				// file's last write time; it stays empty if nothing was read.
				int l = gm.PlayerLevel (entity.exp);
				DateTime t = File.GetLastWriteTime (path);
				ret = "LV:" + l.ToString () + "\n";
				ret += t.ToString ();
			}
		}
		Debug.Log ("saveinfo" + n + ret);
		return ret;
	}

	public static bool HasSavefile ()
	{
		string[] names = Directory.GetFiles (Application.dataPath + "/../", "SaveData*.dat");
		return names.Length > 0;
	}

	[Serializable]
	public class SaveEntity
	{
		/// <summary>
		/// Version written with each save; _Save100 overwrites it with the GameState value.
		/// </summary>
		public int saveVersion = 100;

		// from game state
		public Dictionary<string,bool> dicBool;
		public Dictionary<string,int> dicInt;
		public Dictionary<string,string> dicString;

		public int hp;
		public int exp;
		public int gold;
		public int krm;
		public int equipW;
		public int equipA;
		public int equipS;
		public int equipI;

		public Dictionary<int, int> itemCount;		

		public int x;
		public int y;	
		public string sceneLevel;
	}
}
