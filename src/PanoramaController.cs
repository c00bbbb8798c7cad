/*
 * Parallax background layer. It moves by a fraction dx and dy of the camera's drift from
 * CameraController.Offset, plus a steady scroll. Each axis wraps by width or height so a repeating
 * image can loop.
 */
using UnityEngine;

public class PanoramaController : MonoBehaviour {

    public float dx = 0.5f;
    public float dy=0f;

    public bool Fholizontal = true;

    public float scrollX;
    public float scrollY;

    CameraController cam;
    public float width;
    public float height;

    public bool Fvertical;
    float sx;
    float sy;

    Vector3 initOffset;

    void Start () {
      cam = FindObjectOfType<CameraController>();
      initOffset = transform.position;
    }
    
    // Update is called once per frame
    void Update () {
      Vector3 v = Vector3.zero;
      Vector3 offset = cam.Offset();

      if(Fholizontal){
        sx += scrollX*Time.deltaTime;
        v.x = offset.x*dx + sx;
        // C# % keeps the sign of the dividend, so leftward drift gives values between -width and
        // 0.
        v.x %= width;
      }

      if(Fvertical){
        sy += scrollY*Time.deltaTime;
        v.y = offset.y*dy + sy;
        v.y %= height;
      }

      transform.position = v + initOffset;
    }

}
