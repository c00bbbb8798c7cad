/*
 * Moves event objects. The walk AI rerolls ix in [-1, 1] every freq seconds, and NextDir steps
 * left for a positive ix and right for a negative one. Move lerps one tile per step; a target that
 * is blocked or has no floor flips ix and pauses briefly. With the stop AI, ix stays 0, so the
 * object never moves. Touching the player sends EventSelfTrigger.
 */
using UnityEngine;
using System.Collections;

public class EventController : Controller {

	public float freq = 2F;		// move frequency
	private float ix;
	
	public override void CheckTrigger(Collider other){
		switch(other.gameObject.tag){
			case "Player":
				SendMessage("EventSelfTrigger");
				break;
		}
	}
	
	private void AiInitialize(AiKind ai){
		if(ai == AiKind.stop){
			StartCoroutine("_AiStop");
		}
		// Kinds other than stop and walk start no coroutine, so ix stays 0 and the object stays
		// put.
		if(ai == AiKind.walk){
			StartCoroutine("_AiWalk");
		} 
	}
	
	private IEnumerator _AiStop(){
		while(true){
			yield return Sleep(freq);
		}
	}
	private IEnumerator _AiWalk(){
		while(true){
			ix = Random.Range(-1.0F,1.0F);	

			yield return Sleep(freq);
		}
	}
	
	private Dir8 NextDir(){
		// Wait
		fall = 1;
		Dir8 dir = Dir8.Neutral;
		if(IsWait()) return Dir8.Neutral;
		if(waitTimer > 0) return Dir8.Neutral;
		
		if(ix == 0) return Dir8.Neutral;
		// A positive value means Left: for example, 0.4 moves left and -0.7 moves right.
		if(ix > 0) dir = Dir8.Left;
		else dir = Dir8.Right;

		return dir;
	}	
	
	IEnumerator Move(){
		float t=0;
		while(true){
			Dir8 dir = NextDir();
			Vector3 cp = transform.position;
			if(mman.CheckDamageBlock(cp)){
				SendMessage("DamageBlock");
			}
			if(dir == Dir8.Neutral){
				yield return Sleep();
				continue;
			}

			SendMessage("SetFalling", fall > 1, SendMessageOptions.DontRequireReceiver);
			SendMessage("SetCharDir", dir, SendMessageOptions.DontRequireReceiver);

			Vector3 tp = cp + DirVector(dir);
			if(mman.CheckBlock(tp) || !mman.CheckFloor(tp)){
				// Flipping ix makes the next step head the other way until the next reroll.
				ix *= -1;
				waitTimer = 0.05F;
				yield return Sleep();
				continue;
			}
			t = 0;
			Fmoving = true;
			while(t<1){
				// One tile takes 1/(speed × fall) s; fall is always 1 here.
				t+=speed * Time.deltaTime * fall;
				transform.position = Vector3.Lerp(cp,tp,t);
				yield return Sleep();
			}
			transform.position = tp;
			Fmoving = false;
		}
	}

	void OnDrawGizmos () {
		transform.Align(16);
		Gizmos.color = new Color(1,1,0,0.3F);
		Gizmos.DrawCube(transform.position, new Vector3(16,16,16));
	}
}
