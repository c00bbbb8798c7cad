/*
 * Runs boss B, which hops two L or R steps per jump, spawns an effect on landing, then stays weak
 * before hopping again. Move builds the two jump sequences once. Each pass chooses a direction
 * from the player's side and the boss's x, starts it with BuActionRun and polls until the final
 * call clears the captured Floop. DeadFx stops that cycle, and a set L1_bossB key removes the boss
 * before anything starts.
 */
using UnityEngine;
using System.Collections;

public class BossControllerB : Controller {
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
		// A string-based StopCoroutine only stops a Move started by name.
		StopCoroutine ("Move");
		BuActionStop ();
	}

	override public void Start () {
		if (GameState.Instance.GetKeyBool ("L1_bossB")) {
			Destroy (this.gameObject);
			return;
		}

		dz = 1;
		player = GameObject.FindGameObjectWithTag("Player");
        base.Start ();
	}

	void CreateFx() {
        SoundManager.Se("bossDead");
        // The effect is offset (0, -20, -100) from the boss, turned -90 degrees about x, and
        // destroyed after 3 seconds.
        GameObject bf = (GameObject)Instantiate (fx, transform.position + new Vector3(0, -20, -100), Quaternion.Euler (new Vector3 (-90, 0, 0)));
		Destroy (bf, 3);
	}

	IEnumerator Move(){

		yield return Sleep (0.5f);

		bool Floop = true;
		BuSequence seqL = new BuSequence ();
		// SetCritical covers only the jump and the effect spawn. SetWeak then holds through the
		// first BuWait, and a second wait follows before Floop is cleared.
		seqL.Add (new BuCall (() => {SendMessage ("SetCritical", true);}));
		seqL.Add (new BuJumpBy (1f, L * 2, 40));
		seqL.Add (new BuCall (() => {CreateFx ();}));
		seqL.Add (new BuCall (() => {SendMessage ("SetCritical", false);}));
		seqL.Add (new BuCall (() => {SendMessage ("SetWeak", true);}));
		seqL.Add (new BuWait (1f));
		seqL.Add (new BuCall (() => {SendMessage ("SetWeak", false);}));
		seqL.Add (new BuWait (1f));
		seqL.Add (new BuCall (() => {Floop = false;}));

		BuSequence seqR = new BuSequence ();
		seqR.Add (new BuCall (() => {SendMessage ("SetCritical", true);}));
		seqR.Add (new BuJumpBy (1f, R * 2, 40));
		seqR.Add (new BuCall (() => {CreateFx ();}));
		seqR.Add (new BuCall (() => {SendMessage ("SetCritical", false);}));
		seqR.Add (new BuCall (() => {SendMessage ("SetWeak", true);}));
		seqR.Add (new BuWait (1f));
		seqR.Add (new BuCall (() => {SendMessage ("SetWeak", false);}));
		seqR.Add (new BuWait (1f));
		seqR.Add (new BuCall (() => {Floop = false;}));

		Transform pp = player.transform;
		Transform p = this.transform;
		while (true) {
			// Reset because the reused sequence left Floop false last time.
			Floop = true;
			// Edge rule with limits 144 and 578: with the player to its left, a boss at x 150 hops
			// left, while one at x 140 hops right.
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
