using System.Collections.Generic;

/// <summary>
/// One sheet of a data table: its name and its rows (ItemData, EnemyData, EventData, PlayerData).
/// </summary>
[System.Serializable]
public class Sheet<T>
{
	public string name = string.Empty;
	public List<T> list = new List<T> ();
}
