/*
 * Plays character animations for a tk2d sprite. Start caches the sprite, animator and Actor and
 * tints the sprite gray. Each Update plays a clip built from the actor's name and facing, unless
 * ChangeAnimation has set an explicit clip. Calling ChangeAnimation with "none" hands control back
 * to facing. A false animeEnable blocks both paths.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// キャラクター.
/// BuMonoBehaviourを継承しています。
/// </summary>
public class Character : BuMonoBehaviour
{
	/// <summary>
	/// 入力待ちか？
	/// </summary>
	public bool IsWait() {
		return _Fpause || EventManager.FeventWait;
	}

	protected tk2dSprite sprite;
	protected tk2dSpriteAnimator anim;
	protected Actor actor;

	/// <summary>
	/// 向きごとのアニメーション名の接尾辞（char_postfix）
	/// </summary>
	Dictionary<Dir8,string> charNamePostfix = new Dictionary<Dir8, string> {
		{ Dir8.Up			, "_U" },
		{ Dir8.Down			, "_D" },
		{ Dir8.Right		, "_R" },
		{ Dir8.Left			, "_L" },
		{ Dir8.Neutral		, "_R" },
		{ Dir8.UpLeft		, "_L" },
		{ Dir8.DownLeft		, "_L" },
		{ Dir8.UpRight		, "_R" },
		{ Dir8.DownRight	, "_R" }
	};

	/// <summary>
	/// hide animation flag.
	/// </summary>
	bool isAnimePlaying;

	/// <summary>
	/// Initalization 
	/// </summary>
	public virtual void Start () {
		sprite = GetComponent<tk2dSprite>();
		anim = GetComponent<tk2dSpriteAnimator>();
		actor = GetComponent<Actor>();
		sprite.color = Color.gray;
		gm = GameManager.instance;
		isAnimePlaying = false;
	}

	/// <summary>
	/// FXで利用。
	/// </summary>
	public void ItemFX(){
	}

	/// <summary>
	/// This.actorのアクターの方向からアニメーション名を割り当てる。
	/// 「char_postfix」の形式のリネームを想定しています。
	/// </summary>
	public void ChangeDirAnimation() {
		if (!animeEnable) return;
		// Example: a charName of "hero" facing UpLeft yields "hero_L". The clip only starts if it
		// is not already playing, so it is not restarted every frame.
		string n = actor.charName+charNamePostfix[actor.dir];
		// とりあえず再生
		if (!anim.IsPlaying (n)) anim.Play (n);
	}

	public bool animeEnable = true;
	/// <summary>
	/// Changes the animation.
	/// </summary>
	public void ChangeAnimation(string n="none"){
		if (!animeEnable) return;
		// "none" plays nothing. It only clears the flag, so the next Update resumes facing-based
		// clips.
		if (n == "none") {
			isAnimePlaying = false;
		} else {
			isAnimePlaying = true;
			anim.Play (n);
		}
	}

	/// <summary>
	/// ゲーム本体の更新処理。
	/// BuMonoBehaviourとしてメインメソッドとして復活してることに注意。
	/// </summary>
	public virtual void Update () {
		if (!isAnimePlaying)
			ChangeDirAnimation ();
	}

	protected GameManager gm;
}
