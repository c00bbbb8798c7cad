/*
 * Runs boss D, a walker like C whose leftward steps are uneven. Move alternates short and long
 * moves going left and uses equal moves going right, with two animation frames per step. Both
 * sequences are built once. Each pass picks one from the player's side and the boss's x, starts it
 * with BuActionRun and waits until its final call clears the captured Floop. DeadFx halts the
 * coroutine and the action, and a set L1_bossD key destroys the boss in Start.
 */
using UnityEngine;
using System.Collections;

public class BossControllerD : Controller {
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
		if (GameState.Instance.GetKeyBool ("L1_bossD")) {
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
		// Locals shadowing the unqualified L and R of other boss files. A left pass moves 2 + 4 +
		// 2 + 4 = 12 units and a right pass 4 x 4 = 16, so a left and right pair nets 4 units
		// rightward.
		Vector3 R = new Vector3 (4f, 0, 0);
		Vector3 L1 = new Vector3 (-4f, 0, 0);
		Vector3 L2 = new Vector3 (-2f, 0, 0);
		float mt = 0.4f;
		BuSequence seqL = new BuSequence ();
		seqL.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossD_L0");}));
		seqL.Add (new BuMoveBy (mt, L2));
		seqL.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossD_L1");}));
		seqL.Add (new BuMoveBy (mt, L1));
		seqL.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossD_L0");}));
		seqL.Add (new BuMoveBy (mt, L2));
		seqL.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossD_L1");}));
		seqL.Add (new BuMoveBy (mt, L1));
		seqL.Add (new BuCall (() => {Floop = false;}));

		BuSequence seqR = new BuSequence ();
		seqR.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossD_R0");}));
		seqR.Add (new BuMoveBy (mt, R));
		seqR.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossD_R1");}));
		seqR.Add (new BuMoveBy (mt, R));
		seqR.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossD_R0");}));
		seqR.Add (new BuMoveBy (mt, R));
		seqR.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossD_R1");}));
		seqR.Add (new BuMoveBy (mt, R));
		seqR.Add (new BuCall (() => {Floop = false;}));

		Transform pp = player.transform;
		Transform p = this.transform;
		while (true) {
			// Reset because the reused sequence left Floop false on its last pass.
			Floop = true;
			// Edge rule with limits 144 and 578: with the player on its right, a boss at x 570
			// walks right to 586. After that its x is no longer below 578, so it walks left even
			// though the player is on its right.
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
