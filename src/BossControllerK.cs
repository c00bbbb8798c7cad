using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ボスコントローラー K.
/// </summary>
public class BossControllerK : Controller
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
		if( GameState.Instance.GetKeyBool("L1_bossK") ){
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

		// A quick 0.4 second slide of three steps, then 0.3 seconds of rest per cycle.
		float mt = 0.4f;

		// 左に
		BuSequence seqL = new BuSequence ();
		seqL.Add (new BuMoveBy (mt, L*3f));
		seqL.Add (new BuWait (0.3f));
		seqL.Add (new BuCall (() => {
			Floop = false;
		}));

		// 右に
		BuSequence seqR = new BuSequence ();
		seqR.Add (new BuMoveBy (mt, R*3f));
		seqR.Add (new BuWait (0.3f));
		seqR.Add (new BuCall (() => {
			Floop = false;
		}));

		Transform pp = player.transform;
		Transform p = this.transform;
		while(true){
			// 終了
			Floop = true;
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
				if (548 > p.position.x) {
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
