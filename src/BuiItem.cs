/*
 * Base for UI elements that keep their own color, which subclasses copy to their renderer every
 * frame. FadeOut and FadeIn animate its alpha in coroutines and cancel any fade already running.
 * Fvisible drops as soon as a fade-out starts and rises only when a fade-in finishes.
 */
using UnityEngine;
using System.Collections;

public class BuiItem : BuAction{

    public virtual void Initialize(){}
    public virtual void Terminate() {}

    [HideInInspector]
    public Color color;

    protected bool Fvisible;

    //init
    public Color ColorInitialize(Color c){
      color = c;
      color.a = 0f;
      return color;
    }

    #region Action
    //fade out
    public void FadeOut(float dt){
      Fvisible = false;
      StopCoroutine("_FadeOut");
      StopCoroutine("_FadeIn");
      StartCoroutine("_FadeOut",dt);
    }

    private IEnumerator _FadeOut(float dt){
      // dt becomes a rate per second; a 0.5 s fade changes alpha by 2 each second. Min and Max
      // stop the fade from moving alpha the wrong way when it started past the target.
      dt = 1f/dt;
      float a = 1f;
      while(a > 0f){
        a -= dt*Time.deltaTime;
        color.a = Mathf.Min(color.a,a);
        yield return Sleep2();
      }
    }

    public void FadeIn(float dt){
      StopCoroutine("_FadeOut");
      StopCoroutine("_FadeIn");
      StartCoroutine("_FadeIn",dt);
    }

    //fade in
    private IEnumerator _FadeIn(float dt){
      dt = 1f/dt;
      float a = 0f;
      while(a < 1f){
        a += dt*Time.deltaTime;
        color.a = Mathf.Max(color.a,a);
        yield return Sleep2();
      }
      Fvisible = true;
    }
   #endregion
}
