using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The enemy table (Resources Data/EnemyData), one row per enemy name.
/// </summary>
public class EnemyData : ScriptableObject
{
	public List<Sheet<Param>> sheets = new List<Sheet<Param>> ();

	[System.Serializable]
	public class Param
	{
		public string name;
		public string charName;
		public int ap;
		public int dp;
		public int hp;
		public int exp;
		public int gold;
		public int krm;
		public int dodge;
		public int critical;
		public string state;
		public string ai;
		public string battleAi;
		public float speed;
		public string drop;
		public string dropEvent;
	}
}
