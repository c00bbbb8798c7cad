/*
 * Combat stats and hit resolution for a character. Attack sends a "Damage" message carrying this
 * actor to the target. The target's Damage(Actor) then rolls dodge and critical against Rand100,
 * subtracts the result from hp and calls the virtual Dead once hp reaches zero. Update counts both
 * timers down each frame, so attackRate limits how often an actor can attack. defenceRate gives a
 * short window after a hit in which further damage is ignored, and Fdamage mirrors that window.
 */
using UnityEngine;

public class Actor : BuMonoBehaviour{

    public bool IsWait(){
      return _Fpause || EventManager.FeventWait;
    }

    public int hp=10;
    public int ap=10;
    public int dp=10;

    public int exp;
    public int gold;
    public int krm;
    public float attackRate;
    public float defenceRate = 0.5f;
    
    public int dodge = 1;
    public int critical =10;
    public bool Fpoison;
    public bool Fparalyze;

    public string charName = "player0";

    public Dir8 dir;

    public bool Fdamage;
    public bool Ffalling;
    public bool Fbattling;

    protected float attackTimer;
    protected float defenceTimer;

    protected bool Fdead;

    protected bool Fweak;
    public bool Fcritical;

    /// <summary>
    /// Sums five rolls of 0..20, giving 0..100 bunched around 50 rather than uniform. With dodge 1
    /// the dodge only succeeds on a sum of exactly 0, and critical 10 needs a sum of 9 or less.
    /// </summary>
    int Rand100(){
      int t=0;
      for(int i=0;i<5;++i){
        t += Random.Range(0,21);
      }
      return t;
    }

    //damage
    public void Damage(Actor enemy_actor){
      if(Fdead) {return;}
      if(defenceTimer > 0) {return;}
      Fbattling = true;

      if(enemy_actor.dodge > Rand100()){
        return;
      }

      // Damage is never below 1 here; ap 10 against dp 10 still deals 1, or 2 on a critical.
      int dt = Mathf.Max(enemy_actor.ap - dp,1);


      if(Fweak || enemy_actor.Fcritical || enemy_actor.critical > Rand100()){
        dt *= 2; 
      }

      Debug.Log("[Actor]"+charName+" damaged:"+dt.ToString());

      hp -= dt;
      if(hp <= 0){
        Dead();
        return;
      }
      SendMessage("DamageFx");
      defenceTimer = defenceRate;
    }

    //simple damage
    public void Damage(int ap){
      if(Fdead) {return;}
      if(defenceTimer > 0) {return;}

      // Unlike Damage(Actor) there is no dodge, critical or DamageFx. A result of zero returns
      // early without starting the defence window.
      int dt = Mathf.Max(ap - dp,0);
      if(dt == 0) {return;}
      hp -= dt;
      if(hp <= 0){
        Dead();
      }
      defenceTimer = defenceRate;
    }

    //block
    public void DamageBlock(){
      Damage(dp+2);
    }

    //attack
    public void Attack(GameObject target){
      if(Fdead) {return;}
      if(attackTimer > 0) {return;}

      target.SendMessage("Damage",this);
      attackTimer = attackRate;
    }

    public virtual void Dead(){
    }

    //change char animation dir
    public void SetCharDir(Dir8 d){
      if(d != Dir8.none){
        dir = d;
      }
    }

    public void SetFalling(bool t){
      Ffalling = t;
    }

    public void SetWeak(bool t){
      Fweak = t;
    }

    public void SetCritical(bool t){
      Fcritical = t;
    }

    protected GameManager gm;

    public virtual void Start(){
      gm = GameManager.instance;
    }

    public virtual void Update(){
      float dt=Time.deltaTime;
      attackTimer -= dt;
      defenceTimer -= dt;
      Fdamage = defenceTimer > 0;
    }
}
