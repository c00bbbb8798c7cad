/*
 * Checks the data rules the game stands on: items built from table rows, the level table in
 * PlayerDatabase, flag reads in GameState, and event scenarios. Only one idle frame is given,
 * since these need the scene objects but not play.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: table rows, the level table, flags, scenario files.</summary>
public class RuleTests
{
	[Fact]
	public void AnItemTakesItsKindFromItsRowAndAMissingRowIsNoItem()
	{
		ItemEntity e = ScriptableObject.CreateInstance<ItemEntity>();
		e.Initialize(new ItemData.Param { id = 8, name = "armor1", itemName = "armor1", kind = "armor", dp = 2, gold = 80 });
		Assert.Equal(ItemEntity.Kind.Armor, e.kind);
		Assert.Equal(2, e.dp);
		Assert.Equal(1, e.count);

		ItemEntity missing = ScriptableObject.CreateInstance<ItemEntity>();
		// A null row gives an item of Kind.Null with id -1 and the name "null", not an exception.
		missing.Initialize((ItemData.Param)null);
		Assert.Equal(ItemEntity.Kind.Null, missing.kind);
		Assert.Equal(-1, missing.id);
		Assert.Equal("null", missing.name);
	}

	[Fact]
	public void TheLevelTableClampsLevelsToItsRows()
	{
		World.Start("op1", 1);
		PlayerDatabase db = World.Find<PlayerDatabase>("gameManager");
		// Levels map to rows clamped between 0 and 19: levels -3 and 1 both give row 0, and levels
		// 20 and 99 both give row 19. Reaching level 2 takes 10 exp, and PlayerLevel caps at level
		// 20.
		Assert.Equal(0, db.CheckLevel(-3));
		Assert.Equal(0, db.CheckLevel(1));
		Assert.Equal(19, db.CheckLevel(20));
		Assert.Equal(19, db.CheckLevel(99));
		Assert.Equal(10, db.PrevExp(2));
		Assert.Equal(1, GameManager.instance.PlayerLevel(9));
		Assert.Equal(20, GameManager.instance.PlayerLevel(999999));
	}

	[Fact]
	public void UnsetFlagsReadFalseMinusOneOrEmptyAndStringsReadAsBool()
	{
		World.Start("op1", 1);
		GameState gs = GameState.Instance;
		Assert.False(gs.GetKeyBool("unset"));
		Assert.Equal(-1, gs.GetKeyInt("unset"));
		Assert.Equal(string.Empty, gs.GetKeyString("unset"));
		// A string counts as true for "true", "T" and a non-zero number, and as false for "0",
		// text such as "abc", and the empty string.
		foreach (var (s, b) in new[] { ("true", true), ("T", true), ("3", true), ("0", false), ("abc", false), ("", false) }) {
			gs.SetKeyString("k", s);
			Assert.Equal(b, gs.GetKeyStringAsBool("k"));
		}
	}

	[Fact]
	public void AScenarioTakesInItsIncludesAndAMissingOneIsEmpty()
	{
		World.Start("op1", 1);
		// The L1_bossC scenario comes back auto-triggered and not repeating, and its lines include
		// a #send from an included file. An unknown name returns null, while Initialize with that
		// name gives one empty line.
		EventEntity e = GameManager.instance.CreateEventEntity("L1_bossC");
		Assert.Equal(TriggerKind.auto, e.triggerKind);
		Assert.False(e.repeat);
		Assert.Equal("#flag L1_bossC", e.message[0]);
		Assert.Contains("#send towerDoor OpenDoor", e.message);
		Assert.Null(GameManager.instance.CreateEventEntity("nothing"));

		EventEntity inspector = ScriptableObject.CreateInstance<EventEntity>();
		inspector.Initialize("nothing", TriggerKind.act, AiKind.stop, true, true);
		Assert.Equal(new[] { string.Empty }, inspector.message);
		Assert.Equal(TriggerKind.act, inspector.triggerKind);
	}
}
