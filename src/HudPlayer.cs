/*
 * Each frame, slides mask sprites by the player's HP, KRM and experience-to-next-level ratios, and
 * switches the item icon animation only when the equipped item's name changes.
 */
using UnityEngine;

public class HudPlayer : BuMonoBehaviour {
	PlayerActor playerActor;
	// Use this for initialization
	void Start () {
		playerActor = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerActor>();
	}

	public Transform  maskHp;
	public Transform  maskExp;
	public Transform  maskKrm;
	public tk2dSpriteAnimator itemAnim;
	private string	currentItem = "- none -";
	// Update is called once per frame
	void Update () {
		// The mask moves right by the ratio times its bar width: hp 30 of maxhp 60 puts the HP
		// mask at x = 133 + 44 = 177.
		float ofs = (float)playerActor.hp / playerActor.maxhp * 88f;
		maskHp.localPosition = new Vector3(133.0f + ofs,-86.0f,0.0f);

		ofs = playerActor.KrmRate()  * 42f;
		maskKrm.localPosition = new Vector3(133.0f + ofs,-80.0f,0.0f);

		float prev = playerActor.prevExp;
		float next = playerActor.nextExp;
		float exp = playerActor.exp - prev;
		// When the next and previous thresholds are equal the division is skipped, so the bar
		// shows zero instead of dividing by zero.
		if(next == prev){
			ofs = 0;
		}else{
			ofs = (exp / (next - prev)) * 42f;
		}
		maskExp.localPosition = new Vector3(133.0f + ofs,-75f,0.0f);

		string item = playerActor.EquipItemName();
		if(currentItem != item){
			currentItem = item;
			if(item == "- none -"){
				itemAnim.Play("none");
			}else if(item == "D's Ring"){
				itemAnim.Play("Dsring");
			}else{
				itemAnim.Play(item);
			}
		}
	}
}
