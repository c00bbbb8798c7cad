/*
 * Finds an enemy's data row by name in the first sheet and sends it to the enemy object's
 * Initialize handler; an unmatched name sends null.
 */
using UnityEngine;

public class EnemyDatabase : MonoBehaviour {

	[SerializeField]
	private EnemyData m_data;

	EnemyData.Param GetEnemyByName(string n) {
		// Linear search :-p
		foreach(EnemyData.Param v in m_data.sheets[0].list)
		{
			if(v.name == n) {
				return v;
			}
		}
		return null;
	}
	public void InitializeEnemy(string n,GameObject enemy){
		enemy.SendMessage("Initialize",GetEnemyByName(n));
	}
}
