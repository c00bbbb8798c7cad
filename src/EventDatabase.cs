/*
 * Builds events from named rows of the first sheet: CreateEvent instantiates the eventBase prefab
 * at a position and sends it an EventEntity filled from that row.
 */
using UnityEngine;

public class EventDatabase : MonoBehaviour {

	[SerializeField] GameObject eventBase;
	[SerializeField]
	private EventData m_data;
	EventData.Param GetEventByName(string n) {
		// Linear search :-p
		foreach(EventData.Param v in m_data.sheets[0].list)
		{
			if(v.name == n) {
				return v;
			}
		}
		return null;
	}
	public EventEntity CreateEventEntity(string n){
		EventEntity ee = ScriptableObject.CreateInstance<EventEntity>();
		EventData.Param p = GetEventByName(n);
		// An unknown name returns null here, so CreateEvent then sends null to the new object's
		// Initialize handler.
		if(p == null){return null;}
		ee.Initialize(p);
		return ee;
	}
	public GameObject CreateEvent(string n,Vector3 p){
		GameObject e = Instantiate(eventBase,p,Quaternion.identity) as GameObject;
		e.SendMessage("Initialize",CreateEventEntity(n));
		return e;
	}
}
