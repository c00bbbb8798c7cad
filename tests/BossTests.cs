/*
 * Boss-level tests: the theory loads each boss level, sets the player's hp to 9999, and samples
 * the boss for 420 frames, recording whether it ever leaves its start position and whether
 * Fcritical and the non-public Fweak ever become true. The fact beats bossA and checks its pay,
 * the removed tower door and bar, the way back to op1, and a reload with no boss.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The bosses of the tower levels.</summary>
public class BossTests
{
	/// <summary>
	/// Columns are the level letter, whether the boss should move, and whether its critical and
	/// weak windows should open; both flags share one expectation, and the empty letter loads the
	/// level named plain "boss".
	/// </summary>
	[Theory]
	[InlineData("A", true, true)]
	[InlineData("B", true, true)]
	[InlineData("C", true, false)]
	[InlineData("D", true, false)]
	[InlineData("E", true, false)]
	[InlineData("F", true, false)]
	[InlineData("G", false, false)]
	[InlineData("H", true, false)]
	[InlineData("I", true, false)]
	[InlineData("J", true, false)]
	[InlineData("K", true, false)]
	[InlineData("L", false, false)]
	[InlineData("M", false, false)]
	[InlineData("Z", true, false)]
	[InlineData("", true, true)]
	public void EachBossRunsItsRoutine(string letter, bool moves, bool windows)
	{
		World.Start("boss" + letter);
		World.Player.hp = 9999;
		BossActor boss = World.Find<BossActor>("boss" + letter);
		Vector3 start = boss.transform.position;
		bool moved = false, critical = false, weak = false;
		for (int i = 0; i < 420; i++) {
			World.Idle(1);
			moved |= boss.transform.position != start;
			critical |= boss.Fcritical;
			// Fweak is read through reflection, as a non-public instance field declared on Actor.
			weak |= (bool)typeof(Actor).GetField("Fweak", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(boss);
		}
		Assert.Equal(moves, moved);
		Assert.Equal(windows, critical);
		Assert.Equal(windows, weak);
		// Only G is checked for clips: bossG_L while idle, then bossG_Hit once the player is
		// teleported to tile (23, 2).
		if (letter == "G") {
			Assert.Equal("bossG_L", boss.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
			World.Teleport(23, 2);
			Assert.Equal("bossG_Hit", boss.GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
		}
	}

	[Fact]
	public void ABeatenBossPaysOpensTheTowerAndStaysAway()
	{
		World.Start("bossA");
		BossActor boss = World.Find<BossActor>("bossA");
		HudBoss bar = World.Find<HudBoss>("hudBoss");
		boss.hp = 20;
		World.Idle(1);
		Assert.Equal(240f, bar.maskHp.localPosition.x);
		PlayerActor p = World.Player;
		int gold = p.gold;
		boss.hp = 1;
		boss.SendMessage("Damage", p);
		World.Seconds(4.2f);
		Assert.Equal(gold + 300, p.gold);
		Assert.Equal(60, p.exp);
		Assert.True(GameState.Instance.GetKeyBool("L1_bossA"));
		Assert.Equal(1, p.items[6].count);
		Assert.True(GameObject.Find("towerDoor") == null);
		Assert.True(bar == null);
		World.Keys("_40 Z _80");
		Assert.Equal("op1", Application.loadedLevelName);
		Assert.Equal((16, 2), World.Tile(World.Player));

		// Loading bossA again after the win must find neither the boss nor its bar.
		Application.LoadLevel("bossA");
		World.Idle(3);
		Assert.True(GameObject.Find("bossA") == null);
		Assert.True(GameObject.Find("hudBoss") == null);
	}
}
