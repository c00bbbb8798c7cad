using UnityEngine;

public class HudBoss : BuMonoBehaviour {
	BossActor bossActor;
	// Use this for initialization
	void Start () {
		bossActor = (BossActor)FindObjectOfType(typeof(BossActor));
	}

	public Transform maskHp;
	// Update is called once per frame
	void Update () {
		// The bar removes itself once no boss exists.
		if(bossActor == null){
			Destroy(gameObject);
			return;
		}
		// hp ratio times 240 pixels of bar width; the mask starts at x 120.
		float ofsHp = (float)bossActor.hp / bossActor.maxhp * 240f;
		maskHp.localPosition = new Vector3(120.0f + ofsHp,82.0f,0.0f);
	}
}
