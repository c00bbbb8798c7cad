/*
 * Sprite cursor that moves over a grid of uiFontSize cells from its start position. It plays its
 * "_active" animation while focused and "_stop" otherwise.
 */
using UnityEngine;

public class BuiItemCursol : BuiItem{

    tk2dSprite sprite;
    Vector3 initPos;
    public int row = 1;
    public int column = 1;

    public string baseName;
    tk2dSpriteAnimator anim;

    void Start(){
      sprite = GetComponent<tk2dSprite>();
      sprite.color = ColorInitialize(sprite.color);
      anim = GetComponent<tk2dSpriteAnimator>();
      initPos = transform.position;
    }

    bool Ffocus;
    public void Focus(bool f){
      Ffocus = f;
    }

    public void Locate(int x,int y){
      // y is negated so higher rows sit lower on screen; with a cell size of 16, Locate(2,1) moves
      // 32 right and 16 down from initPos, which Start records.
      Vector3 v = initPos +
        new Vector3(x,-y,0)*BuiConfig.uiFontSize;
      transform.position = v;
    }

    void Update(){
      sprite.color = color;
      if(Ffocus && !anim.IsPlaying(baseName+"_active")){
        anim.Play(baseName + "_active");
      }
      if(!Ffocus && !anim.IsPlaying(baseName+"_stop")){
        anim.Play(baseName + "_stop");
      }
    }

}
