using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The item table (Resources Data/ItemData). Ids run 0..n-1 in row order.
/// </summary>
public class ItemData : ScriptableObject
{
	public List<Sheet<Param>> sheets = new List<Sheet<Param>> ();

	[System.Serializable]
	public class Param
	{
		public int id;
		public string name;
		public string itemName;
		public string kind;
		public int ap;
		public int dp;
		public int hp;
		public int krm;
		public bool usable;
		public int gold;
		public string comment;
	}
}
