/*
 * Full-screen picture element. It reads image bytes from a TextAsset under Resources "Visual/tex"
 * and decodes them into a 1280x720 texture. It then builds a centred sprite at 4 pixels per unit.
 */
using UnityEngine;

public class BuiItemPicture : BuiItem{

    SpriteRenderer sr;

    public string pictureName = string.Empty;

    public void PictureLoadfromResource(string name){
      TextAsset bin =
        Resources.Load<TextAsset>("Visual/tex/"+name+".png");

      Texture2D tex= new Texture2D(1280,720,TextureFormat.RGBA32,false);
      tex.LoadImage(bin.bytes);
      // The second true makes the texture non-readable, dropping its CPU-side copy once uploaded.
      tex.Apply(true,true);
      bin = null;

      sr.sprite = Sprite.Create(tex,new Rect(0,0,1280,720),new Vector2(.5f,.5f),4f);
      Resources.UnloadUnusedAssets();
    }

    #region Action
    //load picture "n.png"
    public void Load(string n){
      // Alpha is zeroed first, so a newly loaded picture stays hidden until something fades it in.
      color.a = 0;
      renderer.material.color = color;
      if(n != string.Empty){
        pictureName = n;
        PictureLoadfromResource(pictureName);
      }
    }

    //hide picture
    public void Clear(){
      FadeOut(0);
    }

    public void Play(string n){}

    public void Stop(){}
    #endregion

    void Awake(){
      renderer.material.color = ColorInitialize(renderer.material.color);
      sr = GetComponent<SpriteRenderer>();
    }

    void Update(){
      renderer.material.color = color;
    }

}
