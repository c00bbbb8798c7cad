/*
 * Nine-sliced frame sized in cells. ResizeByUifont(10,3) sets the frame to 10 by 3 times
 * uiFontSize.
 */
using UnityEngine;

public class BuiItemFrame : BuiItem{

    tk2dSlicedSprite sprite;

    public void Resize(int _x,int _y,int scale){
      sprite.dimensions = new Vector2(_x,_y)*scale;
    }

    public void ResizeByUifont(int _x,int _y){
      Resize(_x,_y,BuiConfig.uiFontSize);
    }

    void Awake(){
      sprite = GetComponent<tk2dSlicedSprite>();
      sprite.color = ColorInitialize(sprite.color);
    }

    void Update(){
      sprite.color = color;
    }

}
