using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ボスコントローラー H.
/// </summary>
public class BossControllerH : Controller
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
		if( GameState.Instance.GetKeyBool("L1_bossH") ){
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
			transform.position + new Vector3(0,-20,-100),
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

		// L and R each go 48 across and 64 down per jump; U then rises 64 over 2.5 seconds, so a
		// full sequence nets a 48 unit sideways shift with no height change.
		Vector3 L = new Vector3 (-48,-64,0);
		Vector3 R = new Vector3 ( 48,-64,0);
		Vector3 U = new Vector3 ( 0,64,0);

		// 左に
		BuSequence seqL = new BuSequence ();
		// Each sequence lasts 0.5 + 1.3 + 1.8 + 2.5, about 6.1 seconds, before the next side is
		// chosen.
		seqL.Add (new BuWait (0.5f));
		// ゆっくり大ジャンプして10マス左に移動
		seqL.Add (new BuJumpBy (1.3f, L, 40));
		// 発光エフェクトを生成
		seqL.Add (new BuCall (CreateFx));
		// time
		seqL.Add (new BuWait (1.8f));
		// move
		seqL.Add (new BuMoveBy (2.5f, U));
		seqL.Add (new BuCall (() => {
			Floop = false;
		}));

		// 右に
		BuSequence seqR = new BuSequence ();
		seqR.Add (new BuWait (0.5f));
		seqR.Add (new BuJumpBy (1.3f, R, 40));
		seqR.Add (new BuCall (CreateFx));
		// time
		seqR.Add (new BuWait (1.8f));
		// move
		seqR.Add (new BuMoveBy (2.5f, U));
		seqR.Add (new BuCall (() => {
			Floop = false;
		}));



		Transform pp = player.transform;
		Transform p = this.transform;
		// Floop is reset before the sequence starts here, so a sequence that finishes at once
		// cannot be missed.
		while(true){
			// 終了
			Floop = true;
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
				if (536 > p.position.x) {
					BuActionRun (seqR);
				} else {
					BuActionRun (seqL);
				}
			}

			// 終わるまで待つ
			while ( Floop ) {
				yield return Sleep ();
			}
			yield return Sleep ();
		}
	}
}
