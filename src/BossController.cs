/*
 * Walks the boss left and then jumps further left, then does the same toward the right, in an
 * endless cycle. Move builds one BuSequence once and starts it with BuActionRun on every pass. It
 * then polls until the sequence's last step clears the shared Floop flag. The sequence's calls
 * reach sibling components through SendMessage: SetCritical is on around each jump, and SetWeak is
 * on for the wait that follows.
 */
using UnityEngine;
using System.Collections;

public class BossController : Controller {
	GameManager gm;
	public float freq = 2f;

	override public void CheckTrigger(Collider other) {
		switch (other.gameObject.tag) {
		case "Player":
			SendMessage ("Attack", other.gameObject);
			break;
		}
	}

	override public void Start () {
		dz = 1;
		// GameObject.Find returns null when no active object has this name, and GetComponent would
		// then throw; Move's camera-shake steps need gm.
		gm = GameObject.Find("gameManager").GetComponent<GameManager>();
		base.Start ();
	}

	IEnumerator Move(){
		bool Floop = true;
		BuSequence seq = new BuSequence ();
		seq.Add (new BuCall (() => {SendMessage ("SetCharDir", Dir8.Left);}));
		seq.Add (new BuWait (0.5f));
		seq.Add (new BuMoveBy (2f, L * 4));
		seq.Add (new BuWait (0.5f));
		seq.Add (new BuCall (() => {SendMessage ("SetCritical", true);}));
		seq.Add (new BuJumpBy (2f, L * 4, 32));
		seq.Add (new BuCall (() => {gm.CamShakeS (0.5f);}));
		seq.Add (new BuCall (() => {SendMessage ("SetCritical", false);}));
		seq.Add (new BuCall (() => {SendMessage ("SetWeak", true);}));
		seq.Add (new BuWait (2f));
		seq.Add (new BuCall (() => {SendMessage ("SetWeak", false);}));
		seq.Add (new BuCall (() => {SendMessage ("SetCharDir", Dir8.Right);}));
		seq.Add (new BuWait (0.5f));
		seq.Add (new BuMoveBy (2f, R * 4));
		seq.Add (new BuWait (0.5f));
		seq.Add (new BuCall (() => {SendMessage ("SetCritical", true);}));
		seq.Add (new BuJumpBy (2f, R * 4, 32));
		seq.Add (new BuCall (() => {gm.CamShakeS (0.5f);}));
		seq.Add (new BuCall (() => {SendMessage ("SetCritical", false);}));
		seq.Add (new BuCall (() => {SendMessage ("SetWeak", true);}));
		seq.Add (new BuWait (2f));
		seq.Add (new BuCall (() => {SendMessage ("SetWeak", false);}));
		// Floop is a local captured by this lambda, so this final step is what lets the wait loop
		// below end.
		seq.Add (new BuCall (() => {Floop = false;}));

		while (true) {
			// Reset before each run: the reused sequence left Floop false on its previous pass,
			// and without this the inner wait would end at once.
			Floop = true;
			BuActionRun (seq);
			while (Floop) {
				yield return Sleep();
			}
			yield return Sleep();
		}
	}
}
