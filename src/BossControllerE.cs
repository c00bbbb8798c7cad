/*
 * Runs boss E, a walker that moves four 3-unit steps per pass, mostly toward the player, swapping
 * two animation frames per step. Move builds both sequences once. Each pass chooses one from the
 * player's side and the boss's x, starts it with BuActionRun and loops on Sleep until the last
 * call clears the captured Floop. DeadFx stops the coroutine and the action, and a set L1_bossE
 * key destroys the boss in Start.
 */
using UnityEngine;
using System.Collections;

public class BossControllerE : Controller {
	GameObject player;
	public GameObject fx;
	public float freq = 2f;

	override public void CheckTrigger(Collider other) {
		switch (other.gameObject.tag) {
		case "Player":
			SendMessage ("Attack", other.gameObject);
			break;
		}
	}

	public void DeadFx() {
        Debug.Log("bossctrl.dead");
		StopCoroutine ("Move");
		BuActionStop ();
	}

	override public void Start () {
		// Returning before base.Start leaves a flagged boss with no setup.
		if (GameState.Instance.GetKeyBool ("L1_bossE")) {
			Destroy (this.gameObject);
			return;
		}

		dz = 1;
		player = GameObject.FindGameObjectWithTag("Player");
        base.Start ();
    }

    void CreateFx() {
        SoundManager.Se("bossDead");
        GameObject bf = (GameObject)Instantiate (fx, transform.position + new Vector3(0, -20, -100), Quaternion.Euler (new Vector3 (-90, 0, 0)));
		Destroy (bf, 3);
	}

	IEnumerator Move(){

		yield return Sleep (0.5f);

		bool Floop = true;
		// Locals shadow the unqualified L and R used by other boss files. Four 3-unit steps make
		// 12 units per pass, against 16 in C, and each BuMoveBy gets an mt of 0.6 where C and D
		// pass 0.4.
		Vector3 R = new Vector3 (3f, 0, 0);
		Vector3 L = new Vector3 (-3f, 0, 0);
		float mt = 0.6f;
		BuSequence seqL = new BuSequence ();
		seqL.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossE_L0");}));
		seqL.Add (new BuMoveBy (mt, L));
		seqL.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossE_L1");}));
		seqL.Add (new BuMoveBy (mt, L));
		seqL.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossE_L0");}));
		seqL.Add (new BuMoveBy (mt, L));
		seqL.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossE_L1");}));
		seqL.Add (new BuMoveBy (mt, L));
		seqL.Add (new BuCall (() => {Floop = false;}));

		BuSequence seqR = new BuSequence ();
		seqR.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossE_R0");}));
		seqR.Add (new BuMoveBy (mt, R));
		seqR.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossE_R1");}));
		seqR.Add (new BuMoveBy (mt, R));
		seqR.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossE_R0");}));
		seqR.Add (new BuMoveBy (mt, R));
		seqR.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossE_R1");}));
		seqR.Add (new BuMoveBy (mt, R));
		seqR.Add (new BuCall (() => {Floop = false;}));

		Transform pp = player.transform;
		Transform p = this.transform;
		while (true) {
			// Reset because the reused sequence left Floop false on its last pass.
			Floop = true;
			// Limits 144 and 578 as in B to D. With the player on its left, a boss at x 150 walks
			// to 138 and then turns right on the next pass.
			if (pp.position.x < p.position.x) {
				if (144 < p.position.x) {
					BuActionRun (seqL);
				} else {
					BuActionRun (seqR);
				}
			} else {
				if (578 > p.position.x) {
					BuActionRun (seqR);
				} else {
					BuActionRun (seqL);
				}
			}
			// Polls until the chosen sequence's last call sets Floop false.
			while (Floop) {
				yield return Sleep ();
			}
			yield return Sleep();
		}
	}
	
}
