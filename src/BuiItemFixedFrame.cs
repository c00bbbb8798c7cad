/*
 * Plain sprite UI element; its fadeable color is copied to the sprite every frame.
 */
using UnityEngine;

public class BuiItemFixedFrame : BuiItem{

    tk2dSprite sprite;

    void Awake(){
      sprite = GetComponent<tk2dSprite>();
      sprite.color = ColorInitialize(sprite.color);
    }

    void Update(){
      sprite.color = color;
    }

}
