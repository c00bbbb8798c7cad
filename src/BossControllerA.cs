/*
 * Runs boss A unless a saved key says it is already gone. Each pass walks four steps, mostly
 * toward the player, then spawns an effect with a camera shake and holds a weak window. Move
 * builds a left and a right BuSequence once and reuses them. Each pass picks one from the player's
 * side and the boss's x, starts it with BuActionRun and polls until the sequence's last call
 * clears the captured Floop flag. DeadFx ends the cycle by stopping the Move coroutine and the
 * running action.
 */
using UnityEngine;
using System.Collections;

public class BossControllerA : Controller {
	GameObject player;
	GameManager gm;
	public GameObject fx;
	public float freq = 2f;

	/// <summary>
	/// Only a contact tagged Player reacts; SendMessage passes that object to every component on
	/// this boss that has an Attack method.
	/// </summary>
	override public void CheckTrigger(Collider other) {
		switch (other.gameObject.tag) {
		case "Player":
			SendMessage ("Attack", other.gameObject);
			break;
		}
	}

	public void DeadFx() {
        Debug.Log("bossctrl.dead");
		// StopCoroutine with a string only stops a Move that was started by its name.
		StopCoroutine ("Move");
		BuActionStop ();
	}

	override public void Start () {
		// A true L1_bossA key destroys the boss and returns before base.Start, so none of the
		// setup below runs.
		if (GameState.Instance.GetKeyBool ("L1_bossA")) {
			Destroy (this.gameObject);
			return;
		}

		dz = 1;
		// Move reads player.transform, so a scene with no object tagged Player fails there.
		player = GameObject.FindGameObjectWithTag("Player");
		gm = GameObject.Find ("gameManager").GetComponent<GameManager> ();
		base.Start ();
	}

	void CreateFxLeft() {
        SoundManager.Se("bossDead");
        // The effect is offset 28 left, 40 down and -100 on z from the boss, turned -90 degrees
        // about x, and destroyed 3 seconds later; CreateFxRight mirrors it with +28.
        GameObject bf = (GameObject)Instantiate (fx, transform.position + new Vector3(-28, -40, -100), Quaternion.Euler (new Vector3 (-90, 0, 0)));
		Destroy (bf, 3);
	}
	void CreateFxRight() {
        SoundManager.Se("bossDead");
        GameObject bf = (GameObject)Instantiate (fx, transform.position + new Vector3(28, -40, -100), Quaternion.Euler (new Vector3 (-90, 0, 0)));
		Destroy (bf, 3);
	}

	IEnumerator Move(){

		yield return Sleep (0.5f);

		bool Floop = true;
		BuSequence seqL = new BuSequence ();
		seqL.Add (new BuWait (0.5f));
		seqL.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossA_L0");}));
		seqL.Add (new BuMoveBy (0.5f, L));
		seqL.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossA_L1");}));
		seqL.Add (new BuMoveBy (0.5f, L));
		seqL.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossA_L0");}));
		seqL.Add (new BuMoveBy (0.5f, L));
		seqL.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossA_L1");}));
		seqL.Add (new BuMoveBy (0.5f, L));
		seqL.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossA_L0");}));
		seqL.Add (new BuWait (0.5f));
		seqL.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossA_LA");}));
		seqL.Add (new BuWait (1.5f));
		// No wait separates these calls, so SetCritical is on only while CreateFxLeft and the
		// camera shake are called.
		seqL.Add (new BuCall (() => {SendMessage ("SetCritical", true);}));
		seqL.Add (new BuCall (() => {CreateFxLeft ();}));
		seqL.Add (new BuCall (() => {gm.CamShakeS (0.5f);}));
		seqL.Add (new BuCall (() => {SendMessage ("SetCritical", false);}));
		seqL.Add (new BuWait (1.5f));
		seqL.Add (new BuCall (() => {SendMessage ("SetWeak", true);}));
		seqL.Add (new BuWait (2f));
		seqL.Add (new BuCall (() => {SendMessage ("SetWeak", false);}));
		seqL.Add (new BuCall (() => {Floop = false;}));

		// seqR mirrors seqL with R steps, the R animation names and the right-hand effect; both
		// end by clearing Floop.
		BuSequence seqR = new BuSequence ();
		seqR.Add (new BuWait (0.5f));
		seqR.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossA_R0");}));
		seqR.Add (new BuMoveBy (0.5f, R));
		seqR.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossA_R1");}));
		seqR.Add (new BuMoveBy (0.5f, R));
		seqR.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossA_R0");}));
		seqR.Add (new BuMoveBy (0.5f, R));
		seqR.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossA_R1");}));
		seqR.Add (new BuMoveBy (0.5f, R));
		seqR.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossA_R0");}));
		seqR.Add (new BuWait (0.5f));
		seqR.Add (new BuCall (() => {SendMessage ("ChangeAnimation", "bossA_RA");}));
		seqR.Add (new BuWait (1.5f));
		seqR.Add (new BuCall (() => {SendMessage ("SetCritical", true);}));
		seqR.Add (new BuCall (() => {CreateFxRight ();}));
		seqR.Add (new BuCall (() => {gm.CamShakeS (0.5f);}));
		seqR.Add (new BuCall (() => {SendMessage ("SetCritical", false);}));
		seqR.Add (new BuWait (1.5f));
		seqR.Add (new BuCall (() => {SendMessage ("SetWeak", true);}));
		seqR.Add (new BuWait (2f));
		seqR.Add (new BuCall (() => {SendMessage ("SetWeak", false);}));
		seqR.Add (new BuCall (() => {Floop = false;}));

		// The transforms are cached once, but their positions are read fresh on every pass.
		Transform pp = player.transform;
		Transform p = this.transform;
		while (true) {
			// The reused sequence left Floop false, so it must be set again before each run.
			Floop = true;
			// Heads toward the player unless already near an edge. With the player on its left,
			// the boss goes left only when its x is above 210. With the player right or level, it
			// goes right only below 446. Example: boss at x 200 with the player at 100 runs seqR,
			// away from the player.
			if (pp.position.x < p.position.x) {
				if (210 < p.position.x) {
					BuActionRun (seqL);
				} else {
					BuActionRun (seqR);
				}
			} else {
				if (446 > p.position.x) {
					BuActionRun (seqR);
				} else {
					BuActionRun (seqL);
				}
			}
			// Polls until the sequence's final BuCall sets Floop false.
			while (Floop) {
				yield return Sleep ();
			}
			yield return Sleep();
		}
	}
}
