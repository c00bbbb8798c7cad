/*
 * Drives a boss that hops toward the player's side, spawning a glow effect with a sound around its
 * landings. Start removes the boss if its GameState key is set, otherwise finds the player. Move
 * loops: it picks seqL or seqR from both x positions, runs it with BuActionRun, then polls a local
 * flag that the sequence's last step clears. DeadFx stops both.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ボスコントローラー F.
/// </summary>
public class BossControllerF : Controller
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
		// Only an object tagged Player is passed to Attack on this GameObject; other tags are
		// ignored.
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
		// StopCoroutine by name only halts a coroutine started with the string "Move";
		// BuActionStop then halts the sequence in progress.
		StopCoroutine("Move");
		BuActionStop ();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public override void Start(){
		// A set key removes the boss before base.Start runs, so none of the setup below happens.
		if( GameState.Instance.GetKeyBool("L1_bossF") ){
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
		SoundManager.Se ("open");
		// The effect sits 12 below the boss with -100 on z, and is destroyed after 3 seconds.
		var f = (GameObject)Instantiate(
			fx,
			transform.position + new Vector3(0,-12,-100),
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
		// Both sequences capture this flag in their last BuCall; the loop below waits until that
		// step sets it false.
		bool Floop = true;

		// The big jump takes mt*2 = 1.2 s and the small hop mt*0.5 = 0.3 s.
		float mt = 0.6f;

		// 左に
		BuSequence seqL = new BuSequence ();
		// 発光エフェクトを生成
		seqL.Add (new BuCall (CreateFx));
		// 右モーション
		seqL.Add (new BuCall (() => {
			SendMessage ("ChangeAnimation", "bossF_L1");
		}));
		// ゆっくり大ジャンプして10マス左に移動
		seqL.Add (new BuJumpBy (mt * 2f, L * 3f, 80));
		// 発光エフェクトを生成
		seqL.Add (new BuCall (CreateFx));
		// その場に小ジャンプ
		seqL.Add (new BuJumpBy (mt * 0.5f, L, 12));
		// 発光エフェクトを生成
		seqL.Add (new BuCall (CreateFx));
		// Five 0.2 s waits alternate the L0 and L1 clips for 1.0 s after the hop.
		seqL.Add (new BuWait (0.2f));
		seqL.Add (new BuCall (() => {
			SendMessage ("ChangeAnimation", "bossF_L0");
		}));
		seqL.Add (new BuWait (0.2f));
		seqL.Add (new BuCall (() => {
			SendMessage ("ChangeAnimation", "bossF_L1");
		}));
		seqL.Add (new BuWait (0.2f));
		seqL.Add (new BuCall (() => {
			SendMessage ("ChangeAnimation", "bossF_L0");
		}));
		seqL.Add (new BuWait (0.2f));
		seqL.Add (new BuCall (() => {
			SendMessage ("ChangeAnimation", "bossF_L1");
		}));
		seqL.Add (new BuWait (0.2f));
		seqL.Add (new BuCall (() => {
			Floop = false;
		}));

		// 右に
		BuSequence seqR = new BuSequence ();
		seqR.Add (new BuCall (CreateFx));	// 発光エフェクトを生成
		seqR.Add (new BuCall (() => {
			SendMessage ("ChangeAnimation", "bossF_L1");
		}));
		seqR.Add (new BuJumpBy (mt * 2f, R * 3f, 80));
		seqR.Add (new BuCall (CreateFx));
		seqR.Add (new BuJumpBy (mt * 0.5f, R, 12));
		seqR.Add (new BuCall (CreateFx));
		seqR.Add (new BuWait (0.2f));
		seqR.Add (new BuCall (() => {
			SendMessage ("ChangeAnimation", "bossF_L0");
		}));
		seqR.Add (new BuWait (0.2f));
		seqR.Add (new BuCall (() => {
			SendMessage ("ChangeAnimation", "bossF_L1");
		}));
		seqR.Add (new BuWait (0.2f));
		seqR.Add (new BuCall (() => {
			SendMessage ("ChangeAnimation", "bossF_L0");
		}));
		seqR.Add (new BuWait (0.2f));
		seqR.Add (new BuCall (() => {
			SendMessage ("ChangeAnimation", "bossF_L1");
		}));
		seqR.Add (new BuWait (0.2f));
		seqR.Add (new BuCall (() => {
			Floop = false;
		}));

		// アニメは向きによって中でセットしているので、移動のみスクリプトで制御する。
		Transform pp = player.transform;
		Transform p = this.transform;
		// Example: player at x 100, boss at 300 gives seqL; a boss at 150 gives seqR, since 164 is
		// the left limit. With the player to the right, the boss goes right below 536 and left
		// otherwise.
		while(true){
			// プレイヤーがこちら側にいなければ、
			if (pp.position.x < p.position.x) {
				// 真ん中より向こう側なら
				if (164 < p.position.x) {
					BuActionRun (seqL);
				} else {
					BuActionRun (seqR);
				}
			} else {
				// 真ん中より向こう側なら
				if (536 > p.position.x) {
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
