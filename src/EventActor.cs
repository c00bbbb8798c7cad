/*
 * Links a map object to an EventEntity. Start takes the entity from Initialize, else asks the
 * GameManager by name, else builds one from the inspector fields; it then links the entity back,
 * starts the object's AI and fires auto events. EventSelfTrigger and EventActTrigger fire only for
 * their own trigger kind. Ftriggered blocks retriggering until Terminate resets it for repeatable
 * events; otherwise Terminate destroys the object.
 */
using UnityEngine;

public class EventActor : Actor {
	private bool Ftriggered;
	private EventEntity ev;
	public bool through;
	public TriggerKind trigger;
	public AiKind ai;
	public string eventName = string.Empty;
	public bool repeat = true;

	public void EventSelfTrigger(){
		if(ev.triggerKind == TriggerKind.self) EventTrigger();
	}	
	public void EventActTrigger(){
		if(ev.triggerKind == TriggerKind.act) EventTrigger();
	}
	public void EventTrigger(){
		// A trigger during an event wait is dropped, not queued.
		if(EventManager.FeventWait) return;
			
		if(!Ftriggered){
			Debug.Log("[EventActor]EventTrigger:" + eventName);
			gm.StartEvent(ev);
			Ftriggered = true;
		}
	}
	public void Initialize(EventEntity _ev){
		ev = _ev;
	}

	public void Terminate(){
		if(ev.repeat){
			Ftriggered = false;
		} else {
			Destroy(gameObject);
		}
	}
	
	public override void Start(){
		base.Start();
		Ftriggered = false;

		// Initialize must run before Start for a given entity to be used.
		if(ev == null){
			ev = gm.CreateEventEntity(eventName);
		}
		if(ev != null){
			// through is copied from a found entity; the inspector value is kept only when an
			// entity is built here.
			through = ev.through;
		} else {
			ev = ScriptableObject.CreateInstance<EventEntity>();
			ev.Initialize(eventName,trigger ,ai,repeat,through);
		}
		ev.eventActor = this;
		
		SendMessage("AiInitialize",ev.ai);
		
		
		if(ev.triggerKind == TriggerKind.auto) {
			gm.StartEvent(ev);
			Ftriggered = true;
		}
		
	}
	
	void OnValidate(){
		// Slashes in the event name become underscores in the object name.
		name = eventName.Replace("/","_");
	}
	
}
