/*
 * Screen wipe drawn through an 8x8 texture. Fill rewrites all 64 texels and applies them. Each
 * fade covers two more texels per frame for 32 frames, then sets the final solid or clear state
 * and drops Ffocus. Fadein and Fadeout stop any running wipe before starting their own.
 */
using UnityEngine;
using System.Collections;

public class Dissolve : BuMonoBehaviour{

    public Texture2D tex;
    public bool Ffocus;

    void Awake(){
      Fill(Color.black);
    }

    void Fill(Color c){
      Color[] col=new Color[64];
      for(int i=0;i<64;i++){
        col[i]=c;
      }
      tex.SetPixels(0,0,8,8,col);
      tex.Apply();
    }

    void Fill(Color c1,Color c2,int p){
      Color[] col=new Color[64];
      // The first p texels get c1 and the rest c2, filled row by row from the bottom-left as
      // SetPixels orders them.
      for(int i=0;i<p;i++){
        col[i]=c1;
      }
      for(int i=p;i<64;i++){
        col[i]=c2;
      }
      tex.SetPixels(0,0,8,8,col);
      tex.Apply();
    }

    IEnumerator _Fadeout(Color c){
      Fill(Color.clear);
      for(int i=0;i<64;i+=2){
        Fill(c,Color.clear,i);
        yield return Sleep();
      }
      Fill(c);
      Ffocus = false;
    }

    IEnumerator _Fadein(Color c){
      Fill(c);
      for(int i=0;i<64;i+=2){
        Fill(Color.clear,c,i);
        yield return Sleep();
      }
      Fill(Color.clear);
      Ffocus = false;
    }

    public void Fadein(Color c){
      Ffocus = true;
      StopCoroutine("_Fadein");
      StopCoroutine("_Fadeout");
      StartCoroutine("_Fadein",c);
    }

    public void Fadeout(Color c){
      Ffocus = true;
      StopCoroutine("_Fadein");
      StopCoroutine("_Fadeout");
      StartCoroutine("_Fadeout",c);
    }
}
