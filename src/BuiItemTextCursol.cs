/*
 * Text cursor that shows a string and moves in uiFontSize steps from the position recorded in
 * Start, with y increasing downward. Start must run before Locate, because Locate adds to that
 * recorded origin.
 */
using UnityEngine;

public class BuiItemTextCursol : BuiItem{

    public tk2dTextMesh textmesh;
    Vector3 initPos;
    public int row = 1;
    public int column = 1;

    public void Setup(string m){
      textmesh.text = m;
      textmesh.Commit();
    }

    void Start(){
      textmesh = GetComponent<tk2dTextMesh>();
      textmesh.color = ColorInitialize(textmesh.color);
      initPos = transform.position;
    }

    public void Locate(int x,int y){
      Vector3 v = initPos +
        new Vector3(x,-y,0)*BuiConfig.uiFontSize;
      transform.position = v;
    }

    void Update(){
      textmesh.color = color;
    }

}
