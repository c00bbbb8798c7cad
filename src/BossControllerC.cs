/*
 * Runs boss C, which walks four steps per pass, mostly toward the player, with no attack phase,
 * alternating two animation frames per step. Move builds a left and a right sequence once. Each
 * pass picks one from the player's side and the boss's x, starts it with BuActionRun and waits
 * until its last call clears the captured Floop. DeadFx stops the Move coroutine and the running
 * action, and a set L1_bossC key destroys the boss in Start.
 */
using UnityEngine;
using System.Collections;

public class BossControllerC : Controller {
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
		// Returning here keeps base.Start from running for a boss already flagged.
		if (GameState.Instance.GetKeyBool ("L1_bossC")) {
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
		// These locals shadow the L and R that other boss files use unqualified, so each step here
		// is 4 units in x and a pass moves 4 x 4 = 16.
		Vector3 R = new Vector3 (4f, 0, 0);
		Vector3 L = new Vector3 (-4f, 0, 0);
		// mt is the first argument of every BuMoveBy in both sequences, so changing it affects all
		// eight steps alike.
		float mt = 0.4f;
		BuSequence seqL = new BuSequence ();
		seqL.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossC_L0");}));
		seqL.Add (new BuMoveBy (mt, L));
		seqL.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossC_L1");}));
		seqL.Add (new BuMoveBy (mt, L));
		seqL.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossC_L0");}));
		seqL.Add (new BuMoveBy (mt, L));
		seqL.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossC_L1");}));
		seqL.Add (new BuMoveBy (mt, L));
		// No wait follows the last move, so the next pass begins right after the outer loop's
		// Sleep.
		seqL.Add (new BuCall (() => {Floop = false;}));

		BuSequence seqR = new BuSequence ();
		seqR.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossC_R0");}));
		seqR.Add (new BuMoveBy (mt, R));
		seqR.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossC_R1");}));
		seqR.Add (new BuMoveBy (mt, R));
		seqR.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossC_R0");}));
		seqR.Add (new BuMoveBy (mt, R));
		seqR.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossC_R1");}));
		seqR.Add (new BuMoveBy (mt, R));
		seqR.Add (new BuCall (() => {Floop = false;}));

		Transform pp = player.transform;
		Transform p = this.transform;
		while (true) {
			// Reset because the reused sequence left Floop false on its last pass.
			Floop = true;
			// Limits 144 and 578 turn the boss back near the edges. With the player on its left, a
			// boss at x 150 walks to 134. On the next pass it is below 144 and walks right.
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
			while (Floop) {
				yield return Sleep ();
			}
			yield return Sleep();
		}
	}
	
}
