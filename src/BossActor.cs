/*
 * Boss version of Actor that remembers its starting hp as maxhp. On death it plays DeadFx, waits
 * four seconds, spawns dropEvent at its position unless it is "none", reports to GameManager and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class BossActor : Actor{
  public AiKind ai;
  public AiKind battleAi;
  public string dropName;
  public string dropEvent;

  public void Initialize(){
    dir = Dir8.Left;
  }

  public override void Dead(){
    // hp is set to 0 before the Fdead guard, so a repeated call still leaves hp at 0 while the
    // death sequence starts only once.
    hp = 0;
    if(Fdead){return;}
    Fdead = true;
    SendMessage("DeadFx");
    StartCoroutine("_Dead");
  }

  //dead porocess
  IEnumerator _Dead(){
    yield return Sleep(4);
    if(dropEvent != "none"){
      gm.CreateEvent(dropEvent,transform.position);
    }

    gm.BossDead(this);
    Destroy(gameObject);
  }

  public AiKind GetAi(){
    return AiKind.walk;
  }
  
  public float _speed;
  public float speed{
    get{return _speed;}
  }

  public int maxhp;

  public override void Start(){
    base.Start();
    maxhp = hp;
    GetComponent<tk2dSpriteAnimator>().Play(charName + "_L");
  }
}
