/*
 * Scenario tests driven by key scripts through World: the title menu and save loading, events
 * started by talking, touching or entering a level, message typing and wrapping, the backlog, the
 * shop, death and revival, and the Wing in the tower. Screen text is read from
 * tk2dTextMesh.committed, so a check sees only text that has been committed. Most tests start op1
 * and use Greet to open the villager's talk, whose first page several tests expect.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What the scenarios play: the title, backlog, events, messages, shop and death.</summary>
public class EventTests
{
	static PlayerActor P { get { return World.Player; } }
	static string Text(Component c) { return c.GetComponent<tk2dTextMesh>().committed; }
	static string Message { get { return Text(World.Find<EventMenu>("eventManager").message.mes); } }
	/// <summary>
	/// First throws when no item of that name is listed, so a count of 0 means the entry is there
	/// with none held.
	/// </summary>
	static int Count(string item) { return P.items.Values.First(i => i.name == item).count; }

	[Fact]
	public void TitleMenuGreysLoadWithoutSavesShowsPicturesAndQuits()
	{
		World.Start("title");
		BuiSelect main = World.Find<StartMenu>("startMenu").mainSel;
		// With no saves, the LOAD entry carries markup the other entries lack, and choosing it
		// leaves focus on the main list.
		Assert.Equal("START\n^c888fLOAD^cffff\nCG\nQUIT\n", Text(main.itemLabel));
		World.Keys("_20 DownArrow _20 Z _5");
		Assert.True(main.Ffocus);

		World.Keys("DownArrow _20 Z _1");
		World.Seconds(4f);
		// CG shows the three pictures at full alpha in this order; Z hides them all and gives
		// focus back to the main list.
		Assert.Equal(new[] { "op01", "op02", "op03" }, Object.FindObjectsOfType<BuiItemPicture>().Where(p => p.color.a > 0.99f).Select(p => p.pictureName));
		World.Keys("Z _1");
		World.Seconds(2f);
		Assert.DoesNotContain(Object.FindObjectsOfType<BuiItemPicture>(), p => p.color.a > 0);
		Assert.True(main.Ffocus);

		World.Keys("_20 DownArrow _20 Z _1");
		Assert.True(Engine.Quitted);
	}

	[Fact]
	public void TitleStartsANewGameOrLoadsASaveFile()
	{
		World.Start("op1");
		World.Teleport(12, 2);
		// Three saves: the first at tile (12, 2), the next two at (20, 2); they list as SaveData00
		// to SaveData02, and loading the one chosen must put the player back at (20, 2).
		GameManager.instance.NewSave();
		World.Teleport(20, 2);
		GameManager.instance.NewSave();
		GameManager.instance.NewSave();
		World.Start("title", 40, true);
		StartMenu menu = World.Find<StartMenu>("startMenu");
		Assert.Equal("START\nLOAD\nCG\nQUIT\n", Text(menu.mainSel.itemLabel));
		World.Keys("_20 DownArrow*6 _20 Z*6 _20");
		Assert.Equal(" SaveData00\n SaveData01\n SaveData02\n", Text(menu.itemSel.itemLabel));
		Assert.StartsWith("LV:1\n", Text(menu.helpWin.help));
		World.Keys("DownArrow*6 _20 Z*6 _150");
		Assert.Equal("op1", Application.loadedLevelName);
		Assert.Equal((20, 2), World.Tile(P));

		// START begins a new game in op1 at tile (3, 2), not at a saved place.
		World.Start("title", 40);
		World.Keys("Z _100");
		Assert.Equal("op1", Application.loadedLevelName);
		Assert.Equal((3, 2), World.Tile(P));
	}

	/// <summary>Talks to the villager beside it: the greeting, typed out.</summary>
	static void Greet()
	{
		World.Teleport(3, 9);
		World.Keys("Z*6 _60");
	}

	[Fact]
	public void EventsStartByActTouchAndLevelStartAndHoldTheWorld()
	{
		World.Start("op1");
		// The level-start event has already run and op1start is gone.
		Assert.True(GameObject.Find("op1start") == null);
		Assert.False(EventManager.FeventWait);

		Greet();
		Assert.True(EventManager.FeventWait);
		Vector3 walker = Object.FindObjectsOfType<EnemyActor>().First(e => e.name == "enemyB").transform.position;
		World.Keys("Z*6 _10 Z*6 _60 Z*6 _100");
		Assert.True(EventManager.FeventWait);
		// While the event holds the world, enemyB stays exactly where it stood.
		Assert.Equal(walker, Object.FindObjectsOfType<EnemyActor>().First(e => e.name == "enemyB").transform.position);
		Assert.Equal("あれ？はこがうごいたみたいだ。", Message);
		// The Z that closes the last page, still held, does not start the talk again.
		World.Keys("Z*6 _10");
		Assert.False(EventManager.FeventWait);
		// The talk gives one Key, logs the npc action and moves theBox below y 160, ten rows of
		// 16.
		Assert.Equal(1, Count("Key"));
		Assert.True(World.Logged("[EventManager]#action npc l,w:2,r"));
		Assert.True(GameObject.Find("theBox").transform.position.y < 16 * 10);

		Greet();
		Assert.StartsWith("またきたね。", Message);
		World.Keys("Z _10");

		World.Teleport(16, 2);
		// Walking left from (16, 2) and confirming loads bossA at (4, 2) and sets _tower.
		World.Keys("LeftArrow*10 _60 Z _100");
		Assert.Equal("bossA", Application.loadedLevelName);
		Assert.Equal((4, 2), World.Tile(P));
		Assert.True(GameState.Instance.GetKeyBool("_tower"));
	}

	[Fact]
	public void MessagesTypeOutWrapWithoutBreakingBeforePunctuationWaitSkipAndHide()
	{
		World.Start("op1");
		Greet();
		// The first line breaks after 18 characters.
		string greeting = "こんにちは、たびのひと。このさきのと\nびらにはかぎがかかっているよ。";
		Assert.Equal(greeting, Message);
		EventMenu menu = World.Find<EventMenu>("eventManager");
		// S hides the message text, alpha near 0, and a second S shows it again while the message
		// keeps focus.
		World.Keys("S _10");
		Assert.True(menu.message.mes.GetComponent<tk2dTextMesh>().color.a < 0.01f);
		World.Keys("S _10");
		Assert.Equal(1f, menu.message.mes.GetComponent<tk2dTextMesh>().color.a);
		Assert.True(menu.message.Ffocus);
		World.Keys("Z _1");
		Assert.False(menu.message.Ffocus);

		World.Keys("_5");
		// Here the 19th character is 。, which stays on the first line rather than starting the
		// second, so the break falls after it. LeftControl then shows the whole text at once and
		// the message drops focus.
		menu.MessageSetup("あいうえおかきくけこさしすせそたちつ。てと");
		World.Idle(3);
		Assert.True(Message.Length < 5);
		World.Keys("LeftControl*6");
		Assert.Equal("あいうえおかきくけこさしすせそたちつ。\nてと", Message);
		Assert.False(menu.message.Ffocus);
	}

	[Fact]
	public void BacklogShowsThePagesReadScrollsAndCloses()
	{
		World.Start("op1");
		Greet();
		World.Keys("Z*6 _10 X*6 _10 Z*6 _30");
		Assert.False(EventManager.FeventWait);
		World.Keys("A*6 _10");
		BacklogMenu log = World.Find<BacklogMenu>("backlogMenu");
		Assert.True(log.Ffocus);
		// Each page read is preceded by a newline, in reading order.
		Assert.Equal("\nこんにちは、たびのひと。このさきのと\nびらにはかぎがかかっているよ。\n\nきをつけてね。\n", Text(log.mesWin.mes));
		float bottom = log.mes.localPosition.y;
		World.Keys("UpArrow*10");
		// UpArrow scrolls back, which lowers the text's local y.
		Assert.True(log.mes.localPosition.y < bottom);
		World.Keys("X");
		Assert.False(log.Ffocus);
		// One X press closes it, whatever the frame it comes on.
		for (int i = 1; i < 4; i++) {
			World.Keys("_10 A*6 _" + i);
			Assert.True(log.Ffocus);
			World.Keys("X");
			Assert.False(log.Ffocus);
		}
		World.Idle(5);
		Assert.False(EventManager.FeventWait);
	}

	[Fact]
	public void ShopBuysAndSellsWithinGoldHeldCountsAnd999()
	{
		World.Start("op1");
		ShopMenu shop = World.Find<ShopMenu>("shopMenu");
		World.Teleport(5, 9);
		World.Keys("Z*6 _40 Z*6 _20");
		Assert.Equal("BUY\nSELL\n", Text(shop.mainSel.itemLabel));
		World.Keys("Z*6 _20");
		Assert.StartsWith("Elixir          500G\nRedPotion        20G\nBlackPotion      30G\nWing             50G\n", Text(shop.buySel.itemLabel));
		// Three downs reach Wing at 50G, and buying one leaves 50 gold.
		World.Keys("DownArrow*6 _20 DownArrow*6 _20 DownArrow*6 _20 Z*6 _20 Z*6 _20");
		Assert.Equal(50, P.gold);
		Assert.Equal(1, Count("Wing"));
		// A list set up on the frame of a Z press still takes the arrows and X.
		World.Keys("DownArrow*6 _20");
		Assert.Equal(1, shop.countSel.Index());
		World.Keys("X*6 _20");
		Assert.True(shop.buySel.Ffocus);
		// RedPotion at 20G is then bought twice: gold goes from 50 to 30, then from 30 to 10.
		World.Keys("UpArrow*6 _20 UpArrow*6 _20 Z*6 _20 UpArrow*6 _20 Z*6 _20");
		Assert.Equal(30, P.gold);
		Assert.Equal(1, Count("RedPotion"));
		World.Keys("DownArrow*6 _20 DownArrow*6 _20 Z*6 _20");
		Assert.Equal(10, P.gold);
		Assert.Equal(2, Count("RedPotion"));

		P.AddGold(100000);
		World.Keys("DownArrow*6 _20 Z*6 _20");
		Assert.Equal(999, Count("RedPotion"));
		// With 100010 gold the count is capped so the potions held reach 999: 997 more at 20G
		// each.
		Assert.Equal(100010 - 997 * 20, P.gold);

		GameManager.instance.ItemGetByName("weapon1");
		GameManager.instance.ItemGetByName("armor1");
		P.EquipItem(P.items[7]);
		World.Keys("X*6 _20 X*6 _20 DownArrow*6 _20 Z*6 _20");
		// The equipped weapon1 is left out of the sell list, while armor1 is shown.
		Assert.Equal("RedPotion        999\nWing               1\narmor1             1\n", Text(shop.sellSel.itemLabel));
		World.Keys("Z*6 _20 Z*6 _20");
		Assert.Equal(0, Count("RedPotion"));
		// Selling all 999 potions pays 10G each.
		Assert.Equal(100010 - 997 * 20 + 999 * 10, P.gold);
		World.Keys("X*6 _20 X*6 _20 X*6 _20 Z*6 _30");
		Assert.False(shop.Ffocus);
		Assert.False(EventManager.FeventWait);
	}

	[Fact]
	public void DeathIsUndoneByTheRingOrAnElixirElseTheGameIsOver()
	{
		World.Start("op1");
		GameManager.instance.ItemGetByName("Dsring");
		P.EquipItem(P.items[6]);
		P.Dead();
		World.Idle(5);
		// The equipped ring revives the player at 9999 hp, and the used count reads 2.
		Assert.Equal(9999, P.hp);
		Assert.Equal(2, GameState.Instance.GetKeyInt("_ring_used_count"));
		P.EquipItem(P.items[6]);
		World.Idle(10);

		GameManager.instance.ItemGetByName("Elixir");
		P.Dead();
		World.Keys("_40 Z _5");
		// Without the ring, confirming spends the Elixir and revives the player at 10 hp.
		Assert.Equal(10, P.hp);
		Assert.Equal(0, Count("Elixir"));
		Assert.False(EventManager.FeventWait);

		P.Dead();
		World.Keys("_30 Z _80");
		// With nothing left to revive, confirming leads to the title.
		Assert.Equal("title", Application.loadedLevelName);

		// A new game from the title starts with nothing held and an empty backlog.
		World.Keys("_40 Z*6 _100");
		Assert.Equal("op1", Application.loadedLevelName);
		// Dsring is still listed but at 0, and no backlog line holds text from the earlier death.
		Assert.Equal(0, Count("Dsring"));
		Assert.DoesNotContain(GameState.Instance.backlog, t => t.Contains("ちからつきた"));
	}

	[Fact]
	public void TheWingIsRefusedInTheTower()
	{
		World.Start("bossA");
		GameManager.instance.ItemGetByName("Wing");
		P.EquipItem(P.items[5]);
		// C with the equipped Wing in bossA is refused: no flight, the Wing is kept and the cancel
		// sound is logged.
		World.Keys("C _1");
		Assert.False(P.Ffly);
		Assert.Equal(1, Count("Wing"));
		Assert.True(World.Logged("[Sound]cancel"));
	}
}
