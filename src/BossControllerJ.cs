/*
 * Drives a boss that makes one long jump per pass toward the player's side, with a glow effect and
 * sound timed during the jump. Start removes the boss if its GameState key is set, otherwise finds
 * the player. Move picks seqL or seqR from both x positions, runs it with BuActionRun, and polls a
 * captured flag that the sequence's last step clears. DeadFx stops the coroutine and the running
 * action.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ボスコントローラー J.
/// </summary>
public class BossControllerJ : Controller
{
	/// <summary>
	/// プレイヤーのゲームオブジェクト.
	/// </summary>
	private GameObject player;

	/// <summary>
	/// まとめてゲームオブジェクトにするとき使うフラグ.
	/// </summary>
	public float freq = 2;

	/// <summary>
	/// 発光エフェクトプレハブ
	/// </summary>
	public GameObject fx;

	/// <summary>
	/// トリガー判定.
	/// </summary>
	/// <param name="other">Other.</param>
	public override void CheckTrigger (Collider other) {
		switch(other.gameObject.tag) {
		case "Player":
			// 攻撃を受ける
			SendMessage("Attack",other.gameObject);
			break;
		}
	}

	/// <summary>
	/// フェード終了で消える。
	/// </summary>
		public void DeadFx(){
		Debug.Log ("bossctrl.dead");
		StopCoroutine("Move");
		BuActionStop ();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public override void Start(){
		if( GameState.Instance.GetKeyBool("L1_bossJ") ){
			Destroy(gameObject);
			return;
		}
		dz = 1f;
		player = GameObject.FindGameObjectWithTag("Player");
		base.Start ();
	}

	/// <summary>
	/// テスト用!! 発光エフェクトを自分生成。
	/// </summary>
	private void CreateFx(){
		SoundManager.Se ("bossDead");
		var f = (GameObject)Instantiate(
			fx,
			transform.position + new Vector3(0,-25,-100),
			Quaternion.Euler(new Vector3(-90,0,0))	// アクターの場合はお尻から煙が出るイメージなので反転不要
		);
		Destroy(f,3f);
	}

	/// <summary>
	/// ActorMove=_F.
	/// </summary>
	/// <returns>The move.</returns>
	private IEnumerator Move(){

		// 登場ウェイト
		yield return Sleep(0.5f);
		// 終了
		bool Floop = true;

		float mt = 0.6f;

		// 左に
		BuSequence seqL = new BuSequence ();
		seqL.Add (new BuCall (() => {
			SendMessage ("ChangeAnimation", "bossJ_L");
		}));

		// The parallel runs subseq beside the 2 s jump, so the effect spawns 0.8 s after take-off,
		// before the jump ends.
		BuParallel pL = new BuParallel ();
		BuSequence subseq = new BuSequence ();
		subseq.Add (new BuWait (0.8f));
		subseq.Add (new BuCall (CreateFx));
		pL.Add (subseq);

		// ジャンプして10マス左に移動
		pL.Add (new BuJumpBy (2f, L * 3f, -50));
		seqL.Add (pL);

		seqL.Add (new BuWait (0.8f));
		seqL.Add (new BuCall (() => {
			Floop = false;
		}));

		// 右に
		BuSequence seqR = new BuSequence ();
		seqR.Add (new BuCall (() => {
			SendMessage ("ChangeAnimation", "bossJ_R");
		}));

		BuParallel pR = new BuParallel ();
		// This is the same subseq instance that pL holds.
		pR.Add (subseq);
		pR.Add (new BuJumpBy (2f, R * 3f, -50));
		seqR.Add (pR);

		seqR.Add (new BuWait (0.8f));
		seqR.Add (new BuCall (() => {
			Floop = false;
		}));

		Transform pp = player.transform;
		Transform p = this.transform;
		// The boss heads left when the player is to its left and the boss is past x 144, or when
		// the player is to its right and the boss is at x 546 or beyond. Otherwise it heads right.
		// Each pass ends 0.8 s after the jump.
		while(true){
			// プレイヤーがこちら側にいなければ、
			if (pp.position.x < p.position.x) {
				// 真ん中より向こう側なら
				if (144 < p.position.x) {
					BuActionRun (seqL);
				} else {
					BuActionRun (seqR);
				}
			} else {
				// 真ん中より向こう側なら
				if (546 > p.position.x) {
					BuActionRun (seqR);
				} else {
					BuActionRun (seqL);
				}
			}

			// 終わるまで待つ
			Floop = true;
			while ( Floop ) {
				yield return Sleep ();
			}
			yield return Sleep ();
		}
	}
}
