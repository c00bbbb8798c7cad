/*
 * Camera screen effects. Shake and ShakeS run a BuShake sequence and clear Ffocus when it ends.
 * Karman eases the glow tint and the twirl amount toward one of three ranks. A coroutine started
 * in Start runs every frame, flickering glow intensity with Perlin noise and swinging the twirl
 * angle by the current twirl amount. Karman therefore only needs to change twirl.
 */
using UnityEngine;
using System.Collections;

public class CameraFxController : BuAction{

    public bool Ffocus;

    public Dissolve dissolve;
    GlowEffect glowFx;
    TwirlEffect twirlFx;
    float twirl;

    void Awake(){
      dissolve = GameObject.Find("dissolve").GetComponent<Dissolve>();
      glowFx = GetComponent<GlowEffect>();
      twirlFx = GetComponent<TwirlEffect>();
    }

    //shake Height 8
    public void Shake(float dt){
      Ffocus = true;
      BuSequence s = new BuSequence();
      s.Add(new BuShake(dt,60,15,BuEase.Sin));
      s.Add(new BuCall(delegate(){Ffocus = false;}));
      BuActionRun(s);
    }

    //shake Height 4
    public void ShakeS(float dt){
      Ffocus = true;
      BuSequence s = new BuSequence();
      s.Add(new BuShake(dt,16,10,BuEase.Sin));
      s.Add(new BuCall(delegate(){Ffocus = false;}));
      BuActionRun(s);
    }

    public void Karman(int rank){
      StartCoroutine("_Karman",rank);
    }

    IEnumerator _Karman(int rank){
      Color c1 = glowFx.glowTint;
      float t1 = twirl;
      switch(rank){
        case 0:
          Color c0 =new Color(0,0,0,0);
          // i grows by half the frame time, so each transition takes about two seconds. Rank 0
          // eases twirl to 0 and the tint to clear black, rank 1 eases twirl to 1 and rank 2 to 6;
          // any other rank changes nothing.
          for(float i=0;i<=1;i+=Time.deltaTime/2){
            glowFx.glowTint = Color.Lerp(c1,c0,i);
            twirl = t1*(1f-i);
            yield return Sleep();
          }
          break;
        case 1:
          Color c11 = new Color(40,20,20,0)/255f;
          for(float i=0;i<=1;i+=Time.deltaTime/2){
            glowFx.glowTint = Color.Lerp(c1,c11,i);
            twirl = (1-t1)*i + t1 ;
            yield return Sleep();
          }
          break;
        case 2:
          Color c12 =new Color(82,39,39,0)/255f;
          for(float i=0;i<=1;i+=Time.deltaTime/2){
            glowFx.glowTint = Color.Lerp(c1,c12,i);
            twirl = (6-t1)*i + t1;
            yield return Sleep();
          }
          break;
      }
    }

    IEnumerator _KarmanBase(){
      while(true){
        glowFx.glowIntensity = 1.5f + Mathf.PerlinNoise(Time.time*.5f,0.5f)-0.5f; 
        twirlFx.angle = Mathf.Sin(Time.time*0.2f)*twirl;
        yield return Sleep();
      }
    }

    public void DissolveIn(){
    }

    public void DissolveOut(){
    }

    void Start(){
      StartCoroutine("_KarmanBase");
    }

    void Update(){
    }
}
