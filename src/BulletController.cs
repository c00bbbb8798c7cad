using UnityEngine;

/// <summary>
/// バレット コントローラー.
/// </summary>
public class BulletController : BuAction
{
	/// <summary>
	/// 必ず使われる。
	/// </summary>
	void OnTriggerEnter (Collider other) {
		CheckTrigger (other);
	}
	/// <summary>
	/// 必ず使われるわけではない。
	/// </summary>
	/// <param name="other">Other.</param>
	void OnTriggerStay(Collider other){
		// Stay fires every physics step while overlapping, so Attack is sent repeatedly as long as
		// the player touches the bullet.
		CheckTrigger (other);
	}
	/// <summary>
	/// トリガー判定.
	/// </summary>
	/// <param name="other">Other.</param>
	private void CheckTrigger (Collider other) {
		switch(other.gameObject.tag) {
		case "Player":
			// 攻撃を受ける
			SendMessage("Attack",other.gameObject);
			break;
		}
	}

	private void FlyLeft(){
		BuSequence seq = new BuSequence ();
		// Flies 128 units left over 3 seconds, then sends Dead so the bullet removes itself.
		seq.Add (new BuMoveBy (3f,new Vector3(-128,0,0)));
		seq.Add (new BuCall (() => {
			SendMessage("Dead");

		}));

		BuActionRun (seq);
	}

	/// <summary>
	/// 初期化
	/// </summary> 
	private void Start(){
		FlyLeft ();
	}
}
