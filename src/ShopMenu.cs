/*
 * Runs a shop as a chain of coroutines started by name: MainMenu offers buy or sell, BuyMenu and
 * SellMenu list items, and the count menus trade 1, 10, 100 or MAX at a time; each stage starts
 * the next or the previous stage and then ends. Setup fills shopList from item names through
 * GameManager and opens the windows, and Terminate hides every window and stops the chain.
 * currentItems maps the rows of the last list shown to their items and is rebuilt by each list
 * builder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopMenu : BuMonoBehaviour
{
	public BuiShopGold goldWin;
	public BuiHelp helpWin;
	public BuiHelp shopnameWin;
	public BuiSelect mainSel;
	public BuiMultipageSelect buySel;
	public BuiMultipageSelect sellSel;
	public BuiSelect countSel;
	
	public bool Ffocus;
	
	PlayerActor playerActor;
	GameManager gm;
	Dictionary<int, ItemEntity> currentItems;
	Dictionary<int, ItemEntity> shopList;
	
	void Start ()
	{
		shopList = new Dictionary<int, ItemEntity> ();
		currentItems = new Dictionary<int, ItemEntity> ();
		gm = GameObject.Find ("gameManager").GetComponent<GameManager> ();
		playerActor = GameObject.FindGameObjectWithTag ("Player").GetComponent<PlayerActor> ();
		Ffocus = false;
	}
	
	public void Setup (string[] _i,string n)
	{
		Debug.Log ("1");
		shopList.Clear ();
		foreach (string e in _i) {
			ItemEntity i = gm.CreateItemEntity (e);
			shopList [i.id] = i;
		}
		Ffocus = true;
		goldWin.Setup (playerActor.gold, 0, 0, 0);
		helpWin.Setup (string.Empty);
		shopnameWin.Setup (n);
		StopAllCoroutines ();
		StartCoroutine ("MainMenu");
	}
	
	public void Terminate ()
	{
		Ffocus = false;
		goldWin.Hide ();
		helpWin.Hide ();
		shopnameWin.Hide ();
		mainSel.Hide ();
		buySel.Hide ();
		sellSel.Hide ();
		countSel.Hide ();
		StopAllCoroutines ();
	}
	
	IEnumerator MainMenu ()
	{
		mainSel.Setup (new string[]{ "BUY",	"SELL" }, 0);
		int cIndex = -1;
		while (mainSel.Ffocus) {
			// The help line is rewritten only when the cursor moves.
			if (cIndex != mainSel.Index ()) {
				switch (mainSel.Index ()) {
				case 0:
					helpWin.Setup ("しょうひんをかう。");
					break;
					
				case 1:
					helpWin.Setup ("しょじひんをうる。");
					break;
				}
				cIndex = mainSel.Index ();
			}
			yield return Sleep ();
		}
		//---
		if (mainSel.selectedIndex == -1) {
			Debug.Log ("[StatusMain]Cancel");
			Terminate ();
			yield break;
		}
		if (mainSel.selectedIndex == 0) {
			// buy
			Debug.Log ("[StatusMain]Item selected");
			StartCoroutine ("BuyMenu");
		}
		if (mainSel.selectedIndex == 1) {
			// sell
			Debug.Log ("[StatusMain]Save selected");
			StartCoroutine ("SellMenu");
		}
	}
	
	string[] BuyItemList ()
	{
		currentItems.Clear ();
		Dictionary<int, ItemEntity> l = shopList;
		
		List<string> r = new List<string> ();
		int n = 0;
		// Walks item ids in order and skips stock of zero or less; rows in currentItems are
		// numbered without gaps, so row n is the n-th listed item.
		for (int i = 0; i < gm.ItemCount(); i++) {
			if (l.ContainsKey (i)) {
				if (l [i].count <= 0) {
					continue;
				}
				// Name padded to 13 characters, price right-aligned in 6, then G.
				string e = string.Format ("{0,-13}{1,6}G", l [i].itemName, l [i].gold);
				r.Add (e);
				currentItems [n++] = l [i];
			}
		}
		return r.ToArray ();
	}
	// シーンローカル関数
	IEnumerator BuyMenu ()
	{
		
		buySel.Setup (BuyItemList (), 0);
		
		int cIndex = -1;
		while (buySel.Ffocus) {
			
			// With an empty list there is no item to describe.
			if ((cIndex != buySel.Index()) && currentItems.Count > 0) {
				cIndex = buySel.Index ();
				ItemEntity i = currentItems [cIndex];
				helpWin.Setup (i.comment);
				int pi = playerActor.ItemCount (i);
				goldWin.Setup (playerActor.gold, i.gold, pi, pi);
			}
			yield return Sleep ();
		}
		//---
		if (buySel.selectedIndex == -1) {
			buySel.Hide ();
			StartCoroutine ("MainMenu");
			yield break;
		}
		StartCoroutine ("BuyCountMenu", currentItems [buySel.selectedIndex]);
	}
	
	IEnumerator BuyCountMenu (ItemEntity i)
	{
		int[] countTable = {
			1,
			10,
			100,
			999
		};
		while (true) {
			countSel.Setup (new string[] { "  1", " 10", "100", "MAX" }, 0);
			
			while (countSel.Ffocus) {
				int buyCount = countTable [countSel.Index ()];
				int pCount;
				pCount = playerActor.ItemCount (i);
				// Caps the purchase so the held total stays at most 999, then at what the player
				// can afford: price 30, 100 gold, 995 held and choice 10 give 4, then 100 / 30 = 3
				// costing 90.
				if (buyCount + pCount > 999) {
					buyCount = 999 - pCount;
				}
				int sum = i.gold * buyCount;
				if (sum > playerActor.gold) {
					buyCount = playerActor.gold / i.gold;
					sum = i.gold * buyCount;
				}
				goldWin.Setup (playerActor.gold, sum, buyCount + pCount, pCount);
				yield return Sleep ();
			}
			//---
			
			if (countSel.selectedIndex == -1) {
				countSel.Hide ();
				StartCoroutine ("BuyMenu");
				yield break;
			}
			// The confirmed amount repeats the preview's clamping; zero buys nothing and just
			// reopens the count choice.
			int buyCount2 = countTable [countSel.Index ()];
			int pCount2 = playerActor.ItemCount (i);
			if (buyCount2 + pCount2 > 999) {
				buyCount2 = 999 - pCount2;
			}
			if (i.gold * buyCount2 > playerActor.gold) {
				buyCount2 = playerActor.gold / i.gold;
			}
			if (buyCount2 == 0) {
				continue;
			}
			int sum2 = i.gold * buyCount2;
			playerActor.AddItem (i, buyCount2);
			playerActor.AddGold (-sum2);
			SoundManager.Se ("getCoin");
		}
	}
	
	string[] SellItemList ()
	{
		currentItems.Clear ();
		Dictionary<int, ItemEntity> l = playerActor.items;
		// Counts of the four equipped items are lowered for the scan and raised back after, so one
		// copy of each equipped item is held back: an equipped item with count 1 is not offered.
		playerActor.equip.weapon.count--;
		playerActor.equip.shield.count--;
		playerActor.equip.armor.count--;
		playerActor.equip.item.count--;
		List<string> r = new List<string> ();
		int n = 0;
		for (int i = 0; i < gm.ItemCount(); i++) {
			if (l.ContainsKey (i)) {
				if (l [i].count <= 0) {
					continue;
				}
				// Items priced 0 are never listed for sale.
				if (l [i].gold == 0) {
					continue;
				}
				string e = string.Format ("{0,-16}{1,4}", l [i].itemName, l [i].count);
				r.Add (e);
				currentItems [n++] = l [i];
			}
		}
		playerActor.equip.weapon.count++;
		playerActor.equip.shield.count++;
		playerActor.equip.armor.count++;
		playerActor.equip.item.count++;
		return r.ToArray ();
	}
	// シーンローカル関数
	IEnumerator SellMenu ()
	{
		
		sellSel.Setup (SellItemList (), 0);
		
		int cIndex = -1;
		while (sellSel.Ffocus) {
			if ((cIndex != sellSel.Index()) && currentItems.Count > 0) {
				cIndex = sellSel.Index ();
				ItemEntity i = currentItems [cIndex];
				helpWin.Setup (i.comment);
				int pi = playerActor.ItemCount (i);
				// Sale price is half the item price.
				goldWin.Setup (playerActor.gold, i.gold / 2, pi, pi);
			}
			yield return Sleep ();
		}
		//---
		if (sellSel.selectedIndex == -1) {
			sellSel.Hide ();
			StartCoroutine ("MainMenu");
			yield break;
		}
		// Confirming on an empty list returns to the main menu.
		if (currentItems.Count == 0) {
			sellSel.Hide ();
			StartCoroutine ("MainMenu");
			yield break;
		}
		StartCoroutine ("SellCountMenu", currentItems [sellSel.selectedIndex]);
	}
	
	IEnumerator SellCountMenu (ItemEntity i)
	{
		int[] countTable = {
			1,
			10,
			100,
			999
		};
		while (true) {
			countSel.Setup (new string[] { "  1", " 10", "100", "MAX" }, 0);
			
			
			
			// Read once per round, so after a sale the next round sees the new count.
			int pCount = playerActor.ItemCount (i);
			while (countSel.Ffocus) {
				int sellCount = countTable [countSel.Index ()];
				// MAX, or any amount above the held count, sells everything held.
				if (pCount - sellCount < 0) {
					sellCount = pCount;
				}
				// Halving applies to the total with integer division: 3 items at 15 give 45 / 2 =
				// 22.
				int sum = i.gold * sellCount / 2;
				goldWin.Setup (playerActor.gold, sum, pCount - sellCount, pCount);
				yield return Sleep ();
			}
			if (countSel.selectedIndex == -1) {
				countSel.Hide ();
				StartCoroutine ("SellMenu");
				yield break;
			}
			int sellCount2 = countTable [countSel.Index ()];
			if (pCount < sellCount2) {
				sellCount2 = pCount;
			}
			if (sellCount2 == 0) {
				continue;
			}
			int sum2 = i.gold * sellCount2 / 2;
			playerActor.AddItem (i, -sellCount2);
			playerActor.AddGold (sum2);
			SoundManager.Se ("getCoin");
		}
		
	}
	void Test ()
	{
		if (Input.GetKeyUp (KeyCode.I)) {
			if (EventManager.FeventWait) {
				return;
			}
			EventManager.FeventWait = true;
			Setup (new string[] { "RedPotion", "weapon1", "armor1", "shield1" }, "おなかたぷおのぼったくりしょうてん");
		}
		
		if (Input.GetKeyUp (KeyCode.O)) {
			Terminate ();
			EventManager.FeventWait = false;
		}
	}
	
	void Update ()
	{
		
	}
}
