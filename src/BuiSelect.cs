/*
 * Single-page selection list with a cursor. Setup builds the label text, sizes the frame and takes
 * focus, and Update reads input until a choice or cancel clears focus. Items starting with '~' are
 * shown but can't be chosen.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuiSelect : Bui
{
	public bool Fresize;
	public BuiItemCursol cursor;
	public BuiItemLabel itemLabel;
	public BuiItemFrame frame;
	int itemSize;
	float waitTimer = 1f;
	int index;
	int oldIndex;
	bool cancelEnable = true;
	public int selectedIndex;
	bool FbuttonDownStart;

	List<int> disableItem=new List<int>();
	int CharSize(char s)
	{
		// Characters below 255 count as one width unit, all others as two.
		return s<255?1:2;
	}
	int StringSize(string s)
	{
		int r=0;

		foreach( char c in s){
			r+=CharSize(c);
		}
		return r;
	}
	
	public void Setup (string[] _item, int _initPos, int _cancelPos = -1, bool _cancelEnable=true)
	{
		itemSize = _item.Length;
		Debug.Log ("[SelectGui]" + _item);
		int l = 1;
		string t = string.Empty;
		disableItem.Clear ();
		for (int i = 0; i < itemSize; i++) {
			// Every item must be non-empty, since its first character is read. For a '~' item, the
			// '~' is removed and the row is wrapped in the markup tokens below.
			if(_item[i][0] == '~'){
				string tmp = _item[i].Replace("~",string.Empty);
				disableItem.Add(i);
				t=t+"^c888f"+tmp+"^cffff"+"\n";
			}else{
				t = t + _item [i] + "\n";
			}
			// Width is measured on the raw string, '~' included.
			l = Mathf.Max (l, StringSize(_item [i]));
		}	
		if (Fresize) {
			frame.ResizeByUifont (l/2 + 3, itemSize + 2);
		}
		itemLabel.Setup (t);
		
		selectedIndex = _cancelPos;
		if (oldIndex == -1) {
			index = _initPos;		
		} else {
			// Later openings reuse the last position, clamped to the new list.
			index = Mathf.Clamp(oldIndex,0,itemSize-1);
		}
		FocusOn ();
		waitTimer = -BuiConfig.fadeTime;
		cursor.Locate (0, index);
		FbuttonDownStart = InputManager.act;
		cancelEnable = _cancelEnable;
	}

	public int Index ()
	{
		return index;
	}
	void Start ()
	{
		Initialize ();
		oldIndex = -1;
	}

	// Update is called once per frame
	void Update ()
	{
		if (!Ffocus) {
			return;
		}
		if (FbuttonDownStart) {
			if (!InputManager.act) {
				FbuttonDownStart = false;
			} else {
				return;
			}
		}

		if (InputManager.dir4 == Dir8.None) {
			waitTimer = 1f;
		}
		waitTimer += Time.deltaTime;
		if (waitTimer < BuiConfig.cursolWait) {
			return;
		}
		if (InputManager.select) {
			if (disableItem.Contains(index)) {
				SoundManager.Se ("cursor");
				return;
			}
			SoundManager.Se ("cursor");
			FocusOff ();
			selectedIndex = index;
			oldIndex = selectedIndex;
			return;
		}
		// Cancel works only when Setup allowed it, and selectedIndex keeps the cancel value given
		// to Setup.
		if (cancelEnable && InputManager.menu) {
			SoundManager.Se ("cursor");
			FocusOff ();
			oldIndex = index;

			return;
		}
		int prevIndex=index;
		switch (InputManager.dir4) {
		case Dir8.Down:
			index++;
			SoundManager.Se ("cursor");
			break;
		case Dir8.Up:
			// Adding itemSize-1 and taking the remainder below steps up with wrap: with 5 items, 0
			// becomes 4, and down from 4 gives 5 % 5 = 0. This needs at least one item.
			index += itemSize - 1;
			SoundManager.Se ("cursor");
			break;
		}
		
		index %= itemSize;
		
		cursor.Locate (0, index);
		
		// The timer resets only on a real move, so with a single item a held direction never
		// starts the repeat delay.
		if (index != prevIndex) {
			waitTimer = 0f;
		}
	}
}
