using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plays an event's scenario. FeventWait holds the world while one plays.
/// </summary>
public class EventManager : BuMonoBehaviour
{
	static public bool FeventWait = false;
	/// <summary>
	/// Move scripts started by the scenario that are still running; Controller.EventAction counts
	/// it down when its script ends.
	/// </summary>
	static public int eventActionIndent = 0;

	public void Setup (EventEntity e)
	{
		Debug.Log ("[EventManager]Setup:" + e.eventName);
	}
}
