using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's level table (Resources Data/PlayerData): row lv-1 holds that level's stats, the
/// total exp to reach the next level (exp_sum) and this level's share of it (exp); krm is the
/// karma cap for a karma count used as the row index.
/// </summary>
public class PlayerData : ScriptableObject
{
	public List<Sheet<Param>> sheets = new List<Sheet<Param>> ();

	[System.Serializable]
	public class Param
	{
		public int hp_sum;
		public int ap_sum;
		public int dp_sum;
		public int exp_sum;
		public int exp;
		public int krm;
	}
}
