using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ボスコントローラー Z.
/// </summary>
public class BossControllerZ : Controller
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
		if( GameState.Instance.GetKeyBool("L1_bossZ") ){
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

		// The offset is zero, so the two jumps only bob in place: up 8, then a -8 arc, 5 seconds
		// per cycle.
		Vector3 U = new Vector3 ( 0,0,0);

		// 左に
		BuSequence seqL = new BuSequence ();
		seqL.Add (new BuJumpBy (2.5f, U,8));
		seqL.Add (new BuJumpBy (2.5f, U,-8));
		seqL.Add (new BuCall (() => {
			Floop = false;
		}));

		Transform pp = player.transform;
		Transform p = this.transform;
		while(true){
			// 終了
			Floop = true;
			// Side is not checked; the same bob sequence repeats until DeadFx stops it.
			BuActionRun (seqL);

			// 終わるまで待つ
			while ( Floop ) {
				yield return Sleep ();
			}
			yield return Sleep ();
		}
	}
}
