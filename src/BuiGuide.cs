/*
 * Draws an editor-only gizmo grid centred on the object's position flattened to z=0. Faint yellow
 * lines every grid units cover a width by height area, and brighter lines mark every fifth step.
 */
using UnityEngine;

public class BuiGuide : MonoBehaviour {

    public bool Factive = true;
    public int width = 320;
    public int height = 180;
    public int grid = 8;

    void OnDrawGizmos(){
      //guideline
      if(!Factive) {return;}
      Vector3 c = transform.position;
      c.z = 0;
      int _w = width/2;
      int _h = height/2;
      Gizmos.color = new Color(1,1,0,0.3f);

      // Each step draws at +i and -i, so the grid is symmetric and the centre line is drawn twice.
      // Width 320 with grid 8 gives i from 0 to 160, which is 21 lines on each side.
      for(int i=0;i<=_w;i+=grid){
        Gizmos.DrawLine(new Vector3(i,-_h,0)+c,new Vector3(i,_h,0)+c);
        Gizmos.DrawLine(new Vector3(-i,-_h,0)+c,new Vector3(-i,_h,0)+c);
      }

      for(int i=0;i<=_h;i+=grid){
        Gizmos.DrawLine(new Vector3(-_w,i,0)+c,new Vector3(_w,i,0)+c);
        Gizmos.DrawLine(new Vector3(-_w,-i,0)+c,new Vector3(_w,-i,0)+c);
      }

      Gizmos.color = new Color(1,1,0,0.5f);
      for(int i=0;i<=_w;i+=grid*5){
        Gizmos.DrawLine(new Vector3(i,-_h,0)+c,new Vector3(i,_h,0)+c);
        Gizmos.DrawLine(new Vector3(-i,-_h,0)+c,new Vector3(-i,_h,0)+c);
      }

      for(int i=0;i<=_h;i+=grid*5){
        Gizmos.DrawLine(new Vector3(-_w,i,0)+c,new Vector3(_w,i,0)+c);
        Gizmos.DrawLine(new Vector3(-_w,-i,0)+c,new Vector3(_w,-i,0)+c);
      }
    }

}
