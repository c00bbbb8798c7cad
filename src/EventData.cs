using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The event table (Resources Data/EventData); each name is also its scenario's file name.
/// </summary>
public class EventData : ScriptableObject
{
	public List<Sheet<Param>> sheets = new List<Sheet<Param>> ();

	[System.Serializable]
	public class Param
	{
		public int id;
		public string name;
		public bool repeat;
		public bool through;
		public string triggerKind;
		public string ai;
	}
}
