/*
 * Plays a one-shot spawn effect and destroys its object when the animation completes.
 */
using UnityEngine;

public class EnemyCreateFX : MonoBehaviour {

	private tk2dSpriteAnimator anim;
	
	private void FxEnd(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip){
		Destroy(gameObject);
	}
	
	void Start () {
		anim = GetComponent<tk2dSpriteAnimator>();
		anim.AnimationCompleted = FxEnd;
	}
}
