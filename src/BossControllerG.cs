using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ボスコントローラー G.
/// </summary>
public class BossControllerG : Controller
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
	/// 発光エフェクトのオン/オフに使う。
	/// </summary>
	ParticleController pt;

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
		// pt is set in Start; DeadFx reached before Start runs would find it null.
		pt.Hide ();
		Debug.Log ("bossctrl.dead");
		StopCoroutine("Move");
		BuActionStop ();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public override void Start(){
		if( GameState.Instance.GetKeyBool("L1_bossG") ){
			Destroy(gameObject);
			return;
		}
		dz = 1f;
		player = GameObject.FindGameObjectWithTag("Player");
		// Must come after the defeated check, since a destroyed boss never needs the component.
		pt = GetComponent<ParticleController> ();
		base.Start ();
	}

	/// <summary>
	/// ActorMove=_F.
	/// </summary>
	/// <returns>The move.</returns>
	private IEnumerator Move(){

		// アニメは向きによって中でセットしているので、移動のみスクリプトで制御する。
		Transform pp = player.transform;
		Transform p = this.transform;
		// Checked every frame: within 64 units on x the hit animation plays, otherwise the idle
		// one.
		while(true){
			// プレイヤーが近くにいれば、
			if (Mathf.Abs(pp.position.x - p.position.x) < 64 ) {

				SendMessage ("ChangeAnimation", "bossG_Hit");

			} else {

				SendMessage ("ChangeAnimation", "bossG_L");

			}

			yield return Sleep ();

		}
	}
}
