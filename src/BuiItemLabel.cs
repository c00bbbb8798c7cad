/*
 * Static text element: Setup replaces and commits the text, and the fadeable color is applied each
 * frame.
 */
using UnityEngine;

public class BuiItemLabel : BuiItem{

    public tk2dTextMesh textmesh;

    public void Setup(string m){
      textmesh.text = m;
      textmesh.Commit();
    }
 
    void Awake(){
      textmesh = GetComponent<tk2dTextMesh>();
      textmesh.color = ColorInitialize(textmesh.color);
    }

    void Update(){
      textmesh.color = color;
    }

}
