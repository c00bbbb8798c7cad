/*
 * A dropped pickup. Start plays the clip named by the ItemEntity, hops, tags the object "item",
 * falls to the floor and bounces three times with shrinking heights. GetItem adds one unit of the
 * item, plays a sound chosen by kind and destroys the object, running only once.
 */
using UnityEngine;

public class Item : BuAction
{
	private ItemEntity ie;
	private bool Fdead;
	
	private tk2dSpriteAnimator anim;

	public void Initialize(ItemEntity _ie){
		ie = _ie;
	}
	
	public void GetItem(){
		// Guards against a double pickup before Destroy takes effect.
		if(Fdead) return;
	
		Fdead = true;
		GameObject.Find("gameManager").GetComponent<GameManager>().ItemGet(ie,1);
		if(ie.kind == ItemEntity.Kind.Gold) SoundManager.Se("getCoin");
		else SoundManager.Se("getItem");
		Destroy(gameObject);
	}
	void Start () {
		anim = GetComponent<tk2dSpriteAnimator>();
		anim.Play(ie.itemName);
		MapManager mman = GameObject.Find("mapManager").GetComponent<MapManager>();
		// Measured before the hop: the drop distance to the floor, less 9 units.
		float height = transform.position.y - mman.FloorHeight(transform.position) - 9;
		BuSequence seq = new BuSequence();
		seq.Add(new BuJumpBy(0.3F,16 ));
		seq.Add(new BuCall(delegate{
			// The tag is applied only after the first hop.
			gameObject.tag = "item";
		}));
		Debug.Log(height);
		// The fall takes 0.008 s per unit, so a height of 50 falls in 0.4 s.
		seq.Add(new BuMoveBy(0.008F * height,new Vector3(0,-height,0)));
		seq.Add(new BuJumpBy(0.3F,8));
		seq.Add(new BuJumpBy(0.3F,4));
		seq.Add(new BuJumpBy(0.3F,2));
		BuActionRun(seq);
	}
}
