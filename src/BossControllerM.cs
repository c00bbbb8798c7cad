using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ボスコントローラー M.
/// </summary>
public class BossControllerM : Controller
{
	/// <summary>
	/// まとめてゲームオブジェクトにするとき使うフラグ.
	/// </summary>
	public float freq = 2;

	/// <summary>
	/// 発光エフェクトプレハブ
	/// </summary>
	public GameObject fx;

	/// <summary>
	/// 発光エフェクトのオン/オフに使う。
	/// </summary>
	ParticleController pt;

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
		// pt is hidden first so the glow stops along with the movement.
		pt.Hide ();
		Debug.Log ("bossctrl.dead");
		StopCoroutine("Move");
		BuActionStop ();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public override void Start(){
		if( GameState.Instance.GetKeyBool("L1_bossM") ){
			Destroy(gameObject);
			return;
		}
		dz = 1f;
		pt = GetComponent<ParticleController> ();
		base.Start ();
	}

	/// <summary>
	/// ActorMove=_F.
	/// </summary>
	/// <returns>The move.</returns>
	private IEnumerator Move(){

		// Stays idle; the loop exists only so DeadFx has a Move coroutine to stop.
		while(true){
			yield return Sleep ();
		}
	}
}
