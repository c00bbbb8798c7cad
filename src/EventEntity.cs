/*
 * Holds one event's settings and its scenario text lines, loaded from a Resources text asset named
 * after the event. One Initialize copies a data row and maps its trigger and AI strings to enums;
 * the other takes explicit values.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventEntity : ScriptableObject {
	public int					id = -1;
	public string				eventName = "none";
	public bool					repeat;
	public TriggerKind			triggerKind = TriggerKind.none;
	public AiKind				ai;
	public List<string> 		message ;
	public EventActor			eventActor;
	public bool					through = true;

	/// <summary>
	/// A missing scenario file gives empty text, which splits into a single empty line. A line
	/// whose first space-separated word is #include is replaced by every line of the named
	/// scenario; included lines are not rescanned, so includes go one level deep.
	/// </summary>
	private List<string> LoadNovel(string n){
		TextAsset t = Resources.Load<TextAsset>("Scenarios/" + n );
		string txt = string.Empty;
		if(t == null){
			txt = string.Empty;
		}else{
			txt = t.text;
		}
		string[] list =  txt.Split('\n');
		List<string> l = new List<string>();
		foreach(var s in list){
			string[] a = s.Split(' ');
			if(a[0] == "#include"){
				l.AddRange(new List<string>(Resources.Load<TextAsset>("Scenarios/" + a[1] ).text.Split('\n')));
			}else{
				l.Add( s );
			}
		}
		return l ;
	}
	public void Initialize(EventData.Param p){
		if(p == null){
			message = new List<string>();
			return;
		}
		id = p.id;
		eventName = p.name;
		repeat = p.repeat;
		through = p.through;
		message = LoadNovel(eventName);
		// Trigger or AI strings other than these leave the field's existing value unchanged.
		if(p.triggerKind == "act"){triggerKind = TriggerKind.act;}
		if(p.triggerKind == "self"){triggerKind = TriggerKind.self;}
		if(p.triggerKind == "auto"){triggerKind = TriggerKind.auto;}
		if(p.ai == "stop"){ai = AiKind.stop;}
		if(p.ai == "walk"){ai = AiKind.walk;}
		if(p.ai == "trace"){ai = AiKind.trace;}
	}
	public void Initialize(string _name,TriggerKind _triggerKind,AiKind _ai,bool _repeat, bool _through){
		eventName = _name;
		repeat = _repeat;
		through = _through;
		message = LoadNovel(eventName);
		triggerKind = _triggerKind;
		ai = _ai;
	}
	public void Terminate(){
		if(eventActor != null){
			eventActor.Terminate();
		}
	}
}
