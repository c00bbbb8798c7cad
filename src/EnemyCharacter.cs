/*
 * Plays colour-flash effects on the enemy sprite. Each effect is a coroutine started by name, and
 * DeadFx is reached through EnemyActor.Dead's SendMessage.
 */
using UnityEngine;
using System.Collections;

public class EnemyCharacter : Character {

	public void DamageFx(){
		StartCoroutine("_DamageFx");
	}
	IEnumerator _DamageFx(){
		SoundManager.Se("dmgPlayer");
		Color damageColor = new Color(0.9f,0.1f,0.2f,1);
		// Gives three red/gray flashes of 0.1 s each, 0.6 s in total, ending gray.
		for(var i=0;i<3;i++){
			sprite.color = damageColor;
			yield return Sleep(0.1F);
			sprite.color = Color.gray;
			yield return Sleep(0.1F);
		}
	}
	public void DeadFx(){
		StartCoroutine("_DeadFX");
	}
	IEnumerator _DeadFX(){
		anim.Stop();
		SoundManager.Se("deadEnemy");
		// t advances by deltaTime times k, so each stage lasts about 1/k s: 0.125, 0.167, 0.25 and
		// 0.33 s, about 0.875 s in total.
		for(var t=0F;t<1;t+=Time.deltaTime*8){
			sprite.color = Color.Lerp(Color.gray, Color.yellow, t);
			yield return Sleep();
		}
		for(var t=0F;t<1;t+=Time.deltaTime*6){
			sprite.color = Color.Lerp(Color.yellow,Color.red, t);
			yield return Sleep();
		}
		for(var t=0F;t<1;t+=Time.deltaTime*4){
			sprite.color = Color.Lerp(Color.red,Color.black, t);
			yield return Sleep();
		}
		for(var t=0F;t<1;t+=Time.deltaTime*3){
			sprite.color = Color.Lerp(Color.black,Color.clear, t);
			yield return Sleep();
		}
	}
}
