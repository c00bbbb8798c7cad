/*
 * Moves an enemy one tile at a time. The Move coroutine asks NextDir for a direction on each step.
 * NextDir returns Neutral while paused or while waitTimer runs; otherwise it reselects the AI
 * delegate from EnemyActor and calls it. The AI functions query MapManager for blocks, floors,
 * stairs and falls. A step lerps from the current tile to its neighbour at speed × fall per
 * second. Touching the player sends Attack, and DeadFx stops Move.
 */
using UnityEngine;
using System.Collections;

public class EnemyController : Controller {

	delegate Dir8 _EnemyAi();
	
	private EnemyActor enemyActor;
	private _EnemyAi enemyAi;
	private GameObject player;

	public float freq = 2F;		// move frequency

	public override void CheckTrigger(Collider other){
		switch(other.gameObject.tag){
			case "Player":
				// Sent without DontRequireReceiver, so Unity reports an error if no component on
				// this object handles Attack.
				SendMessage("Attack", other.gameObject);
				break;
		}		
	}
	
	public override void Start(){
		dz = 1;
		// Placeholder only; NextDir overwrites speed from EnemyActor before each step.
		speed = 2;
		enemyActor = GetComponent<EnemyActor>();
		player = GameObject.FindGameObjectWithTag("Player");
		base.Start();
	}
	/// <summary>
	/// Shares the name of EnemyCharacter.DeadFx, so the single SendMessage from EnemyActor.Dead
	/// both stops movement and starts the fade.
	/// </summary>
	public void DeadFx(){
		StopCoroutine("Move");
	}

	/// <summary>
	/// Flips only horizontally: Right becomes Left, and everything else, Left included, becomes
	/// Right.
	/// </summary>
	private Dir8 ReverseDir(Dir8 dir){
		if(dir == Dir8.Right) dir = Dir8.Left;
		else dir = Dir8.Right;
		return dir;
	}
		
	private Dir8 AiStop(){
		return Dir8.Neutral;
	}
	
	/// <summary>
	/// Keeps walking the current way, with a 10% chance per decision to turn. It also turns, with a
	/// short pause, when the next tile is a block or lacks a floor that passes
	/// CheckFloorWithoutDamage.
	/// </summary>
	private Dir8 AiWalk(){
		Vector3 pos = transform.position;
		// Walk for hit wall
		Dir8 dir = enemyActor.dir;
		if(dir == Dir8.Neutral) dir = Dir8.Left;
		if(Random.value < 0.1f){
			waitTimer = 0.05F;
			dir = ReverseDir(dir);
		}
		Vector3 hPos = pos + DirVector(dir);
		if(mman.CheckBlock(hPos) || !mman.CheckFloorWithoutDamage(hPos)) {
			waitTimer = 0.05F;
			dir = ReverseDir(dir);
		}
		return dir;
	}
	private Dir8 RandomDir8(){
		// The integer Range excludes its upper bound, giving values 1 through 8.
		return (Dir8)Random.Range(1, 9);
	}
	private Dir8 AiFly(){
		Vector3 pos = transform.position;
		Dir8 dir = enemyActor.dir;
		if(dir == Dir8.Neutral) dir = Dir8.Down;
		if(Random.value < 0.1f){
			waitTimer = 0.05F;
			dir = RandomDir8();
		}
		while(mman.flyCheck(dir,pos)) dir = RandomDir8();
		return dir;
	}


	private Dir8 AiTrace(){
		Vector3 pos = transform.position;
		Vector3 mep = player.transform.position; 

		// deside side [left or right]
		Dir8 side; 
		Dir8 dir = enemyActor.dir;
		// When both x values are equal, the enemy picks Right.
		if(mep.x >= pos.x) side = Dir8.Right;
		else               side = Dir8.Left;

		// deside 8 way
		if(pos.y == mep.y){
			dir = side;
		} else if(pos.y > mep.y) {
			// When the player is lower, the enemy drops straight down if there is no floor here or
			// it stands on a stair; otherwise it asks MapManager for a way down toward the
			// player's side.
			if(!mman.CheckFloor(pos) || mman.CheckStairOn(pos)) dir = Dir8.Down;
			else {
				dir = mman.FindDown(pos,side);
			}
			
		} else if(!mman.CheckBlock(pos+U) && mman.CheckStair(pos)){
			dir = Dir8.Up;
		} else {
			dir = mman.FindUp(pos,side);
		}
		
		if(mman.CheckFall(pos)){
			// A fall of 2 doubles the lerp rate in Move, and Move reports SetFalling true because
			// fall > 1.
			fall = 2F;
			return Dir8.Down;
		} else if(dir == Dir8.Neutral){
			if(Random.value < 0.5f) dir = Dir8.Right;
			else                    dir = Dir8.Left;
		} 
		return mman.goCheck(dir, pos);
	}

	/// <summary>
	/// Mirrors AiTrace with the side and the vertical test reversed, so it heads away from the
	/// player horizontally and goes down when the player is higher.
	/// </summary>
	private Dir8 AiEscape(){
		Vector3 pos = transform.position;
		Vector3 mep = player.transform.position; 

		// deside side [left or right]
		Dir8 side; 
		Dir8 dir = enemyActor.dir;
		if(mep.x >= pos.x) side = Dir8.Left;
		else               side = Dir8.Right;

		// deside 8 way
		if(pos.y == mep.y){
			dir = side;
		} else if(pos.y < mep.y) {
			if(!mman.CheckFloor(pos) || mman.CheckStairOn(pos)) dir = Dir8.Down;
			else {
				dir = mman.FindDown(pos,side);
			}
		} else if(!mman.CheckBlock(pos+U) && mman.CheckStair(pos)){
			dir = Dir8.Up;
		} else {
			dir = mman.FindUp(pos,side);
		}
		
		if(mman.CheckFall(pos)){
			fall = 2F;
			return Dir8.Down;
		} else if(dir == Dir8.Neutral){
			if(Random.value < 0.5f) dir = Dir8.Right;
			else                    dir = Dir8.Left;
		} 
		return mman.goCheck(dir,pos);
	}
	
	
	/// <summary>
	/// Any other kind leaves enemyAi unchanged.
	/// </summary>
	private void SetAi(AiKind ai){
		if(ai == AiKind.stop){
			enemyAi = AiStop;
		} else if(ai == AiKind.walk){
			enemyAi = AiWalk;
		} else if(ai == AiKind.trace){
			enemyAi = AiTrace;
		} else if(ai == AiKind.escape){
			enemyAi = AiEscape;
		} else if(ai == AiKind.fly){
			enemyAi = AiFly;
		}
	}
	private Dir8 NextDir(){
		// Reset on every call, so a fall speed-up lasts only for the step that chose it.
		fall = 1;
		// EventWait
		if(IsWait()) return Dir8.Neutral;
		
		// waitTimer
		if(waitTimer > 0) return Dir8.Neutral;
		
		// Reselected on every decision, so a change to Fbattling takes effect on the next step.
		SetAi(enemyActor.GetAi());
		speed = enemyActor.speed;
		return enemyAi();
	}	
	
	IEnumerator Move(){
		while(true){
			Dir8 dir = NextDir();
			SendMessage("SetCharDir", dir);
			Vector3 cp = transform.position;
			// Hazard tiles are checked at the current tile even while standing still; flying
			// enemies skip them.
			if(enemyActor.GetAi() != AiKind.fly && mman.CheckDamageBlock(cp)){
				SendMessage("DamageBlock");
			}
			if(dir == Dir8.Neutral){
				yield return Sleep();
				continue;
			}

			SendMessage("SetFalling", fall > 1);

			Vector3 tp = cp + DirVector(dir);
			// For a blocked target the enemy pauses 0.05 s instead of moving; its facing has
			// already been sent.
			if(mman.CheckBlock(tp)){
				waitTimer = 0.05F;
				yield return Sleep();
				continue;
			}
			float t=0;
			// One tile takes 1/(speed × fall) s; speed 2 with fall 2 gives 0.25 s. Any overshoot
			// past t = 1 is fixed by the snap below.
			while(t<1){
				t+=speed * Time.deltaTime * fall;
				transform.position = Vector3.Lerp(cp,tp,t);
				yield return Sleep();
			}
			transform.position = tp;
		}
	}
}
