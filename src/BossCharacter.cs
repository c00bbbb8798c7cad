/*
 * Visual reactions for a boss, reached by name through SendMessage. DamageFx flashes the sprite
 * red and gray three times with a sound. DeadFx stops the animation and sound, then fades the
 * sprite gray to red to black to transparent, playing a sound at each stage.
 */
using UnityEngine;
using System.Collections;

public class BossCharacter : Character{
  public void DamageFx(){
    StartCoroutine("_DamageFx");
  }

  IEnumerator _DamageFx(){
    SoundManager.Se("dmgPlayer");
    Color damageColor=new Color(0.9f,0.1f,0.2f,1);

    for(int i=0;i<3;i++){
      sprite.color = damageColor;
      yield return Sleep(0.1f);
      sprite.color = Color.gray;
      yield return Sleep(0.1f);
    }
  }

  public void DeadFx(){
    StartCoroutine("_DeadFX");
  }

  IEnumerator _DeadFX(){
    anim.Stop();
    Color damageColor=new Color(0.9f,0.1f,0.2f,1);

    SoundManager.Stop();

    SoundManager.Se("bossDead");
    // t advances by frame time, so each stage lasts about one second whatever the frame rate.
    for(float t=0;t<1;t+=Time.deltaTime){
      sprite.color = Color.Lerp(Color.gray,damageColor,t);
      yield return Sleep();
    }
    SoundManager.Se("bossDead");
    for(float t=0;t<1;t+=Time.deltaTime){
      sprite.color = Color.Lerp(damageColor,Color.black,t);
      yield return Sleep();
    }

    SoundManager.Se("bossDead");
    for(float t=0;t<1;t+=Time.deltaTime){
      sprite.color = Color.Lerp(Color.black,Color.clear,t);
      yield return Sleep();
    }
  }

  public override void Update(){
  }
}
