/*
 * Lays out a set of lines in one step into a single text mesh. Each string is wrapped at
 * lineWidth, and Setup returns how many display lines resulted.
 */
using UnityEngine;

public class BuiItemLog : BuiItem{

    public tk2dTextMesh textmesh;
    public int lineWidth = 10;

    public bool FnoClick;
    public bool FnoWait;

    string message = string.Empty;
    int pos;
    int index;
    bool Fend;
    string kinsoku = "。、？！ー」】』";

    int lineCount;

    //set message
    public int Setup(string[] m){
      string text = string.Empty;
      lineCount = 0;
      foreach(string s in m){
        pos = 0;
        index = 0;
        message = s;
        Fend = false;
        while(!Fend){
          text = NextMessage(text);
        }
      }
      textmesh.text = text;
      textmesh.Commit();
      return lineCount;
    }

    int CharSize(char s){
      // Characters below 255 count as one column and others as two, so full-width text reaches
      // lineWidth twice as fast.
      return s<255 ? 1:2;
    }

  #region Action
    //append next character
    public string NextMessage(string text){
      text += message[index];
      pos += CharSize(message[index]);
      ++index;

      if(index == message.Length){
        Fend = true;
        // Each source string counts as at least one line, plus one for every wrap inserted.
        ++lineCount;
        return text;
      }

      //new line
      if(pos >= lineWidth && kinsoku.IndexOf(message[index]) == -1){
        pos = 0;
        text += "\n";
        ++lineCount;
        //Indent after the opening bracket.
        if(message[0] == '「'){
          message = message.Insert(index,"  ");
        }
      }

      return text;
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
