/*
 * Makes the camera follow the object tagged Player within the bounds of the tile map tagged "map".
 * Start reads the tile size and map size and converts the DX and DY dead zone from tiles to units.
 * LateUpdate then traces the player after other objects have moved. The camera moves only once the
 * player is DX or DY from its centre, is clamped near the map edges and is rounded to whole units.
 * Offset reports its drift from the first traced position, which the parallax layers read.
 */
using UnityEngine;

public class CameraController : Controller{
    //camera settings
    public bool FheightFix;
    public bool FwidthFix;

    public Camera cam;
    GameObject player;
    Vector3 initPos;
    Vector3 cPos;

    float zPos;

    public float DX=4f;
    public float DY=2f;
    public bool Ftrace = true;

    int TILESIZE = 16;
    int W = 128;
    int H = 128;
    float SW = 180f;
    float SH = 90f;

    //overwrite
    public override void Start(){
      //map size
      player = GameObject.FindWithTag("Player");
      tk2dTileMap m = GameObject.FindGameObjectWithTag("map").GetComponent<tk2dTileMap>();
      // With 16-unit tiles and the default DX of 4, the player can drift 64 units sideways before
      // the camera follows.
      TILESIZE = (int)m.data.tileSize.x;
      W = m.width * TILESIZE;
      H = m.height * TILESIZE;
      DX *= TILESIZE;
      DY *= TILESIZE;

      zPos = transform.position.z;
      if(!FheightFix){
        // Unless height is fixed, the camera starts 64 units above the player before the first
        // trace.
        transform.position = player.transform.position + new Vector3(0,64,0);
      }
      TracePlayer();
      initPos = cPos;
    }

    void TracePlayer1(){
      Vector3 camPos = transform.position;
      Vector3 playerPos = player.transform.position;
      float xPos = camPos.x;
      float yPos = camPos.y;

      if(Ftrace){
        Vector3 dPos = playerPos - camPos;
        if(!FwidthFix){
          if(dPos.x >= DX){
            xPos = playerPos.x - DX;
          }else if(dPos.x <= -DX){
            xPos = playerPos.x + DX;
          }

          if(xPos > W - SW - 16){
            xPos = W - SW - 16;
          }else if(xPos < SW - 16){
            xPos = SW - 16;
          }
        
        }

        if(!FheightFix){
          if(dPos.y >= DY){
            yPos = playerPos.y - DY;
          }else if(dPos.y <= -DY){
            yPos = playerPos.y+ DY;
          }
          if(yPos > H - SH -8){
            yPos = H - SH-8;
          }else if(yPos < SH + 8){
            yPos = SH + 8;
          }
        }
      }

      cPos = new Vector3(Mathf.Round(xPos),Mathf.Round(yPos),zPos);
      transform.position = cPos;
    }

    //update camera position
    public override void LateUpdate(){
      TracePlayer();
    }

    //show diff
    public Vector3 Offset(){
      return cPos - initPos;
    }

    void TracePlayer(){
      Vector3 camPos = transform.position;
      Vector3 playerPos = player.transform.position;
      float xPos = camPos.x;
      float yPos = camPos.y;


      if(Ftrace){
        Vector3 dPos = playerPos - camPos;
        if(!FwidthFix){
          // Setting x to player minus DX keeps the player exactly on the dead-zone edge. A camera
          // at x 200 with the player at 270 and DX 64 moves to 206.
          if(dPos.x >= DX){
            xPos = playerPos.x - DX;
          }else if(dPos.x <= -DX){
            xPos = playerPos.x + DX;
          }

          if(xPos > W - SW){
            xPos = W - SW;
          }else if(xPos < SW -16){
            xPos = SW - 16;
          }
        
        }

        if(!FheightFix){
          if(dPos.y >= DY){
            yPos = playerPos.y - DY;
          }else if(dPos.y <= -DY){
            yPos = playerPos.y+ DY;
          }
          if(yPos > H - SH -32){
            yPos = H - SH- 32;
          }else if(yPos < SH - 16){
            yPos = SH - 16;
          }
        }
      }

      cPos = new Vector3(Mathf.Round(xPos),Mathf.Round(yPos),zPos);
      transform.position = cPos;
    }
}
