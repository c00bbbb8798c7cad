/*
 * Drives the player's tile movement and button input. The Move coroutine, started by
 * PositionSetup, loops: NextDir reads input, opens doors with keys and applies falling or flying.
 * The player is then lerped one tile unless a block or a non-through event is in the way. Update
 * handles the item, menu and backlog buttons and reports the moving flag to PlayerActor; trigger
 * contacts attack enemies, collect items or fire act events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerController : Controller
{
	public PlayerActor pa;
	private GameManager gm;
	public override void CheckTrigger(Collider other){
		if(IsWait()){return;}
		switch(other.gameObject.tag)
		{
		case "enemy":
			SendMessage("Attack",other.gameObject);
			pa.Ffly = false;
			break;
		case "item":
			other.gameObject.SendMessage("GetItem");
			break;
			case "event":
			// Event contacts fire only while standing still with the act button pressed.
			if(!Fmoving && InputManager.act){
				other.gameObject.SendMessage("EventActTrigger");
				Debug.Log("[PlayerCtrl]EventActTrigger");
			}
			break;
		default:
			break;
		}
	}
	GameObject GetEvent(Vector3 p){
		// Casts from in front of the scene along +z, hitting only layer 10, to find an event
		// object at that x,y.
		p.z = -500f;
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(p, Vector3.forward,out hit, 1000, 1<<10)){
			return hit.transform.gameObject;
		}
		return null;
	}
	/// <summary>
	/// A tile with no event counts as passable; an event blocks only when its through flag is
	/// false.
	/// </summary>
	bool CheckEventThrough(Vector3 p){
		GameObject go = GetEvent(p);
		if(go != null){
			return go.GetComponent<EventActor>().through;
		}
		return true;
	}
	Dir8 NextDir(){
		// fall multiplies movement speed; it resets to 1 on each call and becomes 2 while falling.
		fall = 1;
		if(IsWait() || waitTimer > 0f){
			return Dir8.Neutral;
		}
		Vector3 cp = transform.position;
		Dir8 dir = InputManager.dir4;
		// A door ahead is opened, and a key spent, only when a key is held and the map reports
		// that the door opened.
		if(mman.CheckDoor(cp + DirVector(dir))){
			if(pa.HasKey()){
				if(mman.OpenDoor(cp + DirVector(dir))){
					pa.UseKey();
				}
			}
		}

		// Flying skips the fall and terrain checks and moves in the four-way direction as given;
		// walking uses the eight-way input filtered by goCheck.
		if(pa.Ffly){
			SendMessage("SetCharDir",dir);
			return dir;
		}else{
			if(mman.CheckFall(cp)){
				fall = 2f;
				return Dir8.Down;
			}
			dir = mman.goCheck(InputManager.dir8,cp);
			SendMessage("SetCharDir",dir);
			return dir;
		}


	}
	IEnumerator Move(){
		while (true) {
			Dir8 nextDir = NextDir();
			// NextDir runs before this wait, so a direction chosen just before a pause is used
			// once the pause ends.
			while(IsWait()){
				yield return Sleep();
			}
			Vector3 cp = transform.position;
			if(mman.CheckDamageBlock(cp)){
				SendMessage("DamageBlock");
			}
			if(nextDir == Dir8.Neutral){
				yield return Sleep();
			}else{
				SendMessage("SetFalling",fall>1);
				Vector3 tp = cp + DirVector(nextDir);
				// A blocked tile sets a 0.05 s wait, and NextDir honours it by returning Neutral.
				if(mman.CheckBlock(tp) || !CheckEventThrough(tp)){
					waitTimer = 0.05f;
					yield return Sleep();
				}else{
					float t = 0f;
					Fmoving = true;
					float skipSpeed = (InputManager.Fdash) ? 2.5f : 1.0f;
					// t grows by speed × frame time × fall × dash factor: speed 4 at 60 fps while
					// dashing adds about 0.167 per frame, crossing a tile in 6 frames. The
					// position snaps to tp afterwards, so overshooting t does no harm.
					while(t < 1f){
						t += speed * Time.deltaTime * fall * skipSpeed;
						transform.position = Vector3.Lerp(cp,tp,t);
						yield return Sleep();
					}
					transform.position = tp;
					Fmoving = false;
				}
			}
		}
	}
	public override void Start ()
	{
		pa = GetComponent<PlayerActor>();
		// gm is cached before base.Start runs.
		gm = GameManager.instance;
		base.Start ();
	}
	public override void Update ()
	{
		if(IsWait()){return;}
		base.Update ();
		if(InputManager.item){
			pa.UseEquipItem();
		}
		if(InputManager.menu){
			gm.StatusMenu();
		}
		if(InputManager.backlog){
			gm.BacklogMenu();
		}
		SendMessage("Moving",Fmoving);
	}
	void Test(){
		if(Input.GetKeyUp(KeyCode.I)){
			string eventTest = "r,r,u,u,l,l,l";
			EventAction(eventTest);
		}
	}
	public void PositionSetup(int x,int y){
		// Tile coordinates times 16 give the world position, and restarting Move drops any move in
		// progress.
		StopAllCoroutines();
		transform.position = new Vector3(x * 16f,y * 16f,dz);
		transform.Align();
		StartCoroutine("Move");
	}
	void OnDrawGizmosSelected(){
		transform.Align();
	}

	public override void LateUpdate(){
		// Rounds x and y to whole units each frame, while z stays at dz.
		transform.position = new Vector3(Mathf.Round(transform.position.x),Mathf.Round(transform.position.y),dz);
	}
}
