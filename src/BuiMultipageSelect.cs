/*
 * Shows a list of strings split into pages of itemParPage rows, with a cursor, and reads input
 * while focused. The state is a page number plus a row within that page, and Index() combines them
 * into the absolute position. Update ends the input by clearing focus on select or cancel, and the
 * next Setup restores the last absolute position kept in oldIndex.
 */
using UnityEngine;

public class BuiMultipageSelect : Bui
{
	public bool Fresize;
	public int itemParPage = 3;

	[HideInInspector]
	public int page;
	string[] item;
	int pageSize;
	public BuiItemCursol cursor;
	public BuiItemLabel itemLabel;
	public BuiItemFrame frame;
	int itemSize;
	float waitTimer = 1f;
	int index;
	int oldIndex;

	[HideInInspector]
	public int selectedIndex;
	bool FbuttonDownStart;
	public BuiItemTextCursol pageCursol;

	void SetItem ()
	{
		string t = string.Empty;
		for (int i = page * itemParPage; i < Mathf.Min(itemSize,itemParPage * (page+1)); i++) {
			t = t + item [i] + "\n";
		}	
		itemLabel.Setup (t);
		pageCursol.Setup("PAGE "+(page+1).ToString()+"/"+pageSize.ToString());
	}

	public void Setup (string[] _item, int _initPos, int _cancelPos = -1)
	{
		itemSize = _item.Length;
		// Ceiling division with at least one page: 8 items at 3 per page give (8+2)/3 = 3 pages,
		// and an empty list still has one.
		pageSize = Mathf.Max (1, (itemSize + itemParPage - 1) / itemParPage);
		item = _item;
		Debug.Log ("[SelectGui]" + _item);

		if (Fresize) {
			int l = 1;
			for (int i = 0; i < itemSize; i++) {
				l = Mathf.Max (l, _item [i].Length);
			}
			// Width is the longest item plus one, and height is the visible rows plus four; the
			// page text sits one row below the last item row.
			frame.ResizeByUifont (l + 1, Mathf.Min (itemSize, itemParPage) + 4);
			pageCursol.Locate(0,itemParPage+1);
		}

		selectedIndex = _cancelPos;
		if (oldIndex == -1) {
			index = _initPos;
		} else {
			if (oldIndex >= itemSize)
				oldIndex = itemSize - 1;

			index = Mathf.Max (0, oldIndex);
		}
		// Splits the absolute position: 4 at 3 per page gives page 1, row 1.
		page = index / itemParPage;
		index %= itemParPage;
		SetItem ();
		FocusOn ();
		waitTimer = -BuiConfig.fadeTime;
		// If the act key was pressed on the frame it opened, input waits for the next frame, so
		// one press cannot both open and choose.
		FbuttonDownStart = InputManager.act;
		cursor.Locate (0, index);

	}

	public int Index ()
	{
		return index+page*itemParPage;
	}
	void Start ()
	{
		Initialize ();
		oldIndex = -1;
	}

	void Test ()
	{
		if (Input.GetKeyUp (KeyCode.I)) {
			if (!Ffocus) {
				Setup (new string[] {
					"ITEM1",
					"ITEM2",
					"ITEM3",
					"ITEM11",
					"ITEM12",
					"ITEM13",
					"ITEM21",
					"ITEM22"
				},0,0);
				EventManager.FeventWait = true;
			} else {
				Terminate ();
				EventManager.FeventWait = false;
			}
		}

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

		// With no direction held, the timer is set past the delay, so the next press acts at once.
		// A held direction repeats every cursolWait seconds because each move resets the timer to
		// 0.
		if (InputManager.dir4 == Dir8.None) {
			waitTimer = 1f;
		}
		waitTimer += Time.deltaTime;
		if (waitTimer < BuiConfig.cursolWait) {
			return;
		}
		if (InputManager.select) {
			SoundManager.Se("cursor");
			FocusOff ();
			selectedIndex = index+page*itemParPage;
			oldIndex = selectedIndex;
			return;
		}
		// Cancel leaves selectedIndex at the cancel value from Setup but still remembers the
		// position.
		if (InputManager.menu) {
			SoundManager.Se("cursor");
			FocusOff ();
			oldIndex = index+page*itemParPage;

			return;
		}
		bool moved = false;
		switch (InputManager.dir4) {
		case Dir8.Down:
			index++;
			SoundManager.Se("cursor");
			// The last page can be shorter: with 8 items at 3 per page, page 2 has rows 0 and 1,
			// so moving down from row 1 wraps to row 0 of page 0.
			if(index>=Mathf.Min(itemSize - page*itemParPage,itemParPage)){
				index=0;
				page++;
				page %= pageSize;
				SetItem();

			}
			moved = true;		
			break;
		case Dir8.Up:
			index--;
			SoundManager.Se("cursor");
			if(index < 0){
				// Adding pageSize-1 and taking the remainder steps back one page with wrap. From
				// page 0 of 3 this reaches page 2, and the row becomes that page's last, row 1.
				page+=pageSize-1;
				page %= pageSize;
				index = Mathf.Max(0,Mathf.Min(itemSize - page*itemParPage,itemParPage)-1);
				
				SetItem();
				
			}
			moved = true;		
			break;
		case Dir8.Right:
			SoundManager.Se("cursor");
			page ++;
			page %= pageSize;
			// Keeps the row but clamps it to the new page's last row: row 2 becomes row 1 on a
			// two-item page.
			index = Mathf.Min (index, itemSize - page * itemParPage-1);
			index = Mathf.Max (index, 0);
			SetItem ();
			moved = true;		
			break;
		case Dir8.Left:
			SoundManager.Se("cursor");
			page+=pageSize-1;
			page %= pageSize;
			index = Mathf.Min (index, itemSize - page * itemParPage-1);
			index = Mathf.Max (index, 0);
			SetItem ();
			moved = true;		
			
			break;
		}
		
		cursor.Locate (0, index);

		if (moved) {
			waitTimer = 0f;
		}

	}
}
