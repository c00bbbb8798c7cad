/*
 * Holds an enemy's stats, filled from a data row, and handles its death. Initialize copies the
 * stats, maps the state and AI strings to flags and enums, and randomises speed. GetAi and speed
 * switch to battle values while Fbattling is set. Dead runs once: it triggers death effects by
 * message, drops loot, notifies the GameManager and destroys the object after a delay.
 */
using UnityEngine;

public class EnemyActor : Actor {

	public AiKind ai;
	public AiKind battleAi;
	public float _speed;
	public string dropName;
	public string dropEvent;

	public void Initialize(EnemyData.Param p){
		name = p.name;
		charName = p.charName;
		ap = p.ap;
		dp = p.dp;
		hp = p.hp;
		exp = p.exp;
		gold = p.gold;
		krm = p.krm;
		dodge = p.dodge;
		critical = p.critical;
		// Only "poison" and "paralyze" set a flag; any other string leaves both flags as they
		// were.
		if(p.state == "poison")   Fpoison = true;
		else if(p.state == "paralyze") Fparalyze = true;
		
		// An unmatched string leaves ai at its previous value; the same rule holds for battleAi
		// below.
		if(p.ai == "stop") ai = AiKind.stop;
		else if(p.ai == "walk") ai = AiKind.walk;
		else if(p.ai == "trace") ai = AiKind.trace;
		else if(p.ai == "escape") ai = AiKind.escape;
		else if(p.ai == "fly") ai = AiKind.fly;

		if(p.battleAi == "stop") battleAi = AiKind.stop;
		else if(p.battleAi == "walk") battleAi = AiKind.walk;
		else if(p.battleAi == "trace") battleAi = AiKind.trace;
		else if(p.battleAi == "escape") battleAi = AiKind.escape;
		else if(p.battleAi == "fly") battleAi = AiKind.fly;
		// Speed varies by ±10% per enemy, so a base speed of 2 becomes a value between 1.8 and
		// 2.2.
		_speed = p.speed * Random.Range(0.9F,1.1F);
		dropName  = p.drop;
		dropEvent = p.dropEvent;
		dir = Dir8.Left;
	}

	public override void Dead(){
		// Guards against repeated hits dropping loot twice.
		if(Fdead) return;
		
		Fdead = true;
		SendMessage("DeadFx");
		// Gives a 95% chance of gold and a 5% chance of the item named by dropName.
		if(Random.value > 0.05F){
			gm.CreateGold(gold,transform.position);
		} else {
			gm.CreateItem(dropName ,transform.position);
		}
		// The string "none" means there is no drop event.
		if(dropEvent != "none") {
			gm.CreateEvent(dropEvent ,transform.position);
		}		
		gm.EnemyDead(this);
		// The 1.5 s delay outlasts the roughly 0.875 s colour fade in EnemyCharacter.
		Destroy(gameObject,1.5F);
	}
	public AiKind GetAi(){
		return Fbattling? battleAi : ai;
	}
	public float speed{
		get {
			// In battle speed is 1.5 times the base: 2 becomes 3.
			return Fbattling? _speed *1.5F : _speed;
		}
	}
	public override void Start(){
		base.Start();
		// The clip name is charName plus "_L", which matches the Left facing set in Initialize.
		GetComponent<tk2dSpriteAnimator>().Play(charName + "_L");
	}
}
