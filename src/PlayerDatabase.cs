/*
 * Reads per-level player stats from the first sheet, where row lv-1 holds level lv's cumulative
 * values.
 */
using UnityEngine;

public class PlayerDatabase : MonoBehaviour {
	[SerializeField]
	private PlayerData m_data;

	/// <summary>
	/// Clamps a level to a row index: 0 or less gives row 0, and levels at or past the row count
	/// give the last row, so with 20 rows level 25 reads row 19.
	/// </summary>
	public int CheckLevel(int lv){
		if(lv <= 0){return 0;}
		if(lv >= m_data.sheets[0].list.Count){
			return m_data.sheets[0].list.Count-1;
		}
		return lv -1;
	}
	public int ApBase(int lv){
		PlayerData.Param e = m_data.sheets[0].list[CheckLevel(lv)];
		return e.ap_sum;
	}
	public int DpBase(int lv){
		PlayerData.Param e = m_data.sheets[0].list[CheckLevel(lv)];
		return e.dp_sum;
	}
	public int HpBase(int lv){
		PlayerData.Param e = m_data.sheets[0].list[CheckLevel(lv)];
		return e.hp_sum;
	}
	public int Krm(int kc){
		// kc indexes the rows directly, without clamping.
		PlayerData.Param e = m_data.sheets[0].list[kc];
		return e.krm;
	}
	public int NextExp(int lv){
		PlayerData.Param e = m_data.sheets[0].list[CheckLevel(lv)];
		return e.exp_sum;
	}
	public int PrevExp(int lv){
		PlayerData.Param e = m_data.sheets[0].list[CheckLevel(lv)];
		// The previous threshold is the cumulative exp minus this level's own exp.
		return e.exp_sum - e.exp;
	}
}
