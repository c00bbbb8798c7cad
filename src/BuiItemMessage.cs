/*
 * Typewriter message box. Setup resets the layout state and starts Output, which appends one
 * character per wait interval using column-based wrapping and pauses while the item is not
 * visible. After the text is complete, Output waits for any key or skip unless FnoClick is set. It
 * then calls Terminate, which runs the callback given to Setup.
 */
using UnityEngine;
using System.Collections;

public class BuiItemMessage : BuiItem{

    public tk2dTextMesh textmesh;
    public int lineWidth = 10;
    float wait = 0.1f;

    public bool FnoClick;
    public bool FnoWait;


    string message = string.Empty;
    int pos;
    int index;
    bool Fend;
    string kinsoku = "。、？！ー」】』";

    System.Action terminateCallback;

    public void ClearText() {
      SetText(string.Empty);
    }

    //set message
    public void Setup(string m,System.Action t=null){
      StopCoroutine("Output");
      SetText(string.Empty);
      pos = 0;
      index = 0;
      Fend = false;
      // An empty message becomes a single space because NextMessage reads message[index] and would
      // fail on an empty string.
      message = m == string.Empty ? " " : m;
      wait = FnoWait ? 0 : BuiConfig.messageWait;
      terminateCallback = t;
      StartCoroutine("Output");
    }

    void SetText(string t) {
      textmesh.text = t;
      textmesh.Commit();
    }

    public override void Terminate(){
      StopCoroutine("Output");
      base.Terminate();
      if(terminateCallback != null){
        terminateCallback();
      }
    }

    int CharSize(char s){
      return s<255 ? 1:2;
    }

  #region Action
    //append next character
    public string NextMessage(string text){
      if(Fend) {return text;}
      text += message[index];
      pos += CharSize(message[index]);
      // A '^' adds 1 and then subtracts 6, pulling the column back by 5, so lines that contain it
      // wrap later.
      if(message[index] == '^'){pos-=6;}
      ++index;
      if(index == message.Length){
        Fend = true;
        return text;
      }

      //new line
      if(pos >= lineWidth && kinsoku.IndexOf(message[index]) == -1){
        pos = 0;
        text += "\n";
        //Indent after the opening bracket.
        if(message[0] == '「'){
          message = message.Insert(index,"  ");
        }
      }

      return text;
    }

    //print message
    IEnumerator Output(){

      string text = string.Empty;
      while(!Fend){
        while(!Fvisible){yield return Sleep2();}
        text = NextMessage(text);
        SetText(text);
        // When skipping or when wait is zero, no yield happens while visible, so the rest of the
        // text is laid out within the same frame.
        if(InputManager.Fskip || wait == 0){
        }else{
          yield return Sleep2(wait);
        }
      }

      while(true){
        while(!Fvisible){yield return Sleep2();}
        if(FnoClick){break;}
        if(InputManager.Fskip){
          // While skipping, the finished text stays up for about three frames before the box
          // closes on its own.
          yield return Sleep2(Time.deltaTime*3);
          break;
        }
        if(InputManager.anykey){
          break;
        }
        yield return Sleep2();
      }

      Terminate();
    }
  #endregion

    void Awake(){
      textmesh = GetComponent<tk2dTextMesh>();
      textmesh.color = ColorInitialize(textmesh.color);
    }

    void Update(){
      textmesh.color = color;
    }

}
