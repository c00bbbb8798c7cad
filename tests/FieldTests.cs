/*
 * Plays whole levels through World and checks what the game does frame by frame. Each test starts
 * a fresh world, moves the player with key scripts or Teleport, and lets time pass with Idle or
 * Seconds, which counts 60 frames to the second. It then reads positions, stats and components
 * straight off scene objects. Places are compared as tiles: world coordinates divided by 16 and
 * rounded, so (12, 2) is near x 192, y 32.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Start, walking, camera, fights, enemies, levels, items, HUD, bullets and scene pieces in the host's levels.</summary>
public class FieldTests
{
	static GameManager Gm { get { return GameManager.instance; } }
	/// <summary>
	/// Takes the first inventory entry with that name; First throws when no entry matches, so
	/// asking for an item that is not in the table fails the test instead of reading 0.
	/// </summary>
	static int Count(string item) { return World.Player.items.Values.First(i => i.name == item).count; }
	/// <summary>
	/// FindObjectsOfType skips destroyed objects, so this lookup throws once an enemy is gone;
	/// tests that watch a death keep the reference and compare it with null.
	/// </summary>
	static EnemyActor Enemy(string name) { return Object.FindObjectsOfType<EnemyActor>().First(e => e.name == name); }

	[Fact]
	public void BootLoadsTheTitle()
	{
		World.Start("boot", 3);
		Assert.Equal("title", Application.loadedLevelName);
		Assert.NotNull(Object.FindObjectOfType<StartMenu>());
	}

	[Fact]
	public void WalkingStopsAtWallsClimbsFallsHurtsOnSpikesDashesAndOpensDoorsWithAKey()
	{
		World.Start("op1");
		PlayerActor p = World.Player;
		World.Keys("LeftArrow*40");
		Assert.Equal((1, 2), World.Tile(p));
		World.Keys("LeftShift+RightArrow*20");
		Assert.Equal((6, 2), World.Tile(p));
		World.Idle(20);
		Assert.True(p.hp < 10);
		World.Keys("RightArrow*80");
		Assert.Equal((12, 2), World.Tile(p));

		World.Teleport(9, 2);
		World.Keys("UpArrow*100");
		Assert.Equal((9, 10), World.Tile(p));
		World.Keys("DownArrow*100");
		Assert.Equal((9, 2), World.Tile(p));

		// From (16, 9) the player walks off the ledge and falls, and landing at (17, 2) shows that
		// the fall ends on row 2.
		World.Teleport(16, 9);
		World.Keys("RightArrow*10 _60");
		Assert.Equal((17, 2), World.Tile(p));

		World.Keys("RightArrow*40");
		Assert.Equal((19, 2), World.Tile(p));
		Gm.ItemGetByName("Key");
		Assert.Equal(1, Count("Key"));
		// The step from (19, 2) to (20, 2) passes the door and the key count drops from 1 to 0, so
		// opening the door uses up the key.
		World.Keys("RightArrow*12");
		Assert.Equal((20, 2), World.Tile(p));
		Assert.Equal(0, Count("Key"));
	}

	[Fact]
	public void CameraFollowsInsideTheMapShakesAndGlowsWithKarma()
	{
		World.Start("op1");
		Transform cam = GameObject.Find("Main Camera").transform;
		Assert.Equal(new Vector3(164, 74, -10), cam.position);
		World.Teleport(30, 2);
		Assert.Equal(416f, cam.position.x);
		World.Idle(1);
		Assert.Equal(126f, GameObject.Find("panorama").transform.position.x);
		World.Teleport(28, 2);
		Assert.Equal(416f, cam.position.x);

		// The shake moves Main Camera around the rig, whose tracing does not undo it.
		Vector3 rest = cam.position;
		Gm.CamShake(0.5f);
		bool moved = false;
		for (int i = 0; i < 20; i++) {
			World.Idle(1);
			moved |= cam.position != rest;
			Assert.Equal(rest, cam.parent.position);
		}
		Assert.True(moved);
		World.Seconds(0.5f);
		Assert.Equal(rest, cam.position);
		Assert.False(Gm.cam.Ffocus);
		World.Teleport(46, 2);
		Assert.Equal(588f, cam.position.x);

		// With karma at its maximum, 2.5 seconds (150 frames) bring the glow tint's red channel to
		// 82/255, checked to two decimals.
		World.Player.krm = World.Player.maxkrm;
		World.Seconds(2.5f);
		Assert.Equal(82f / 255f, cam.GetComponent<GlowEffect>().glowTint.r, 2);
	}

	[Fact]
	public void TouchingAnEnemyTradesHitsWithInvulnerableTimeAndIdleRegenerates()
	{
		World.Start("op1");
		PlayerActor p = World.Player;
		EnemyActor a = Enemy("enemyA");
		// The two frames of the teleport already cost one hp and tint the player red. After 0.3
		// seconds (18 frames) neither side has lost more, and by 0.6 seconds enemyA is down.
		World.Teleport(24, 2);
		Assert.Equal(2, a.hp);
		Assert.Equal(9, p.hp);
		Assert.Equal(new Color(0.9f, 0.1f, 0.2f, 1f), p.GetComponent<tk2dSprite>().color);
		World.Seconds(0.3f);
		Assert.Equal(2, a.hp);
		Assert.Equal(9, p.hp);
		World.Seconds(0.3f);
		Assert.True(a.hp <= 0);

		World.Teleport(3, 2);
		World.Seconds(7.5f);
		Assert.Equal(10, p.hp);
	}

	[Fact]
	public void EachAiMovesItsWayAndADeathPaysThePlayer()
	{
		World.Start("op1");
		World.Teleport(44, 2);
		float walkX = Enemy("enemyB").transform.position.x;
		float traceX = Enemy("enemyC").transform.position.x;
		float escapeX = Enemy("enemyD").transform.position.x;
		Vector3 fly = Enemy("enemyE").transform.position;
		World.Seconds(2f);
		Assert.Equal((25, 2), World.Tile(Enemy("enemyA")));
		Assert.NotEqual(walkX, Enemy("enemyB").transform.position.x);
		Assert.Equal(32f, Enemy("enemyB").transform.position.y);
		Assert.True(Enemy("enemyC").transform.position.x > traceX);
		Assert.True(Enemy("enemyD").transform.position.x < escapeX);
		Assert.NotEqual(fly, Enemy("enemyE").transform.position);

		World.Teleport(3, 2);
		PlayerActor p = World.Player;
		EnemyActor a = Enemy("enemyA");
		a.hp = 1;
		int gold = p.gold;
		// At 1 hp, Damage kills at once: exp 4 and karma 1 arrive on the same call. The object is
		// gone 1.6 seconds (96 frames) later, and Unity's == then reports it as null.
		a.SendMessage("Damage", p);
		Assert.Equal(4, p.exp);
		Assert.Equal(1, p.krm);
		World.Seconds(1.6f);
		Assert.True(a == null);
		World.Teleport(24, 2);
		World.Idle(2);
		Assert.True(p.gold == gold + 5 || Count("RedPotion") == 1);
	}

	[Fact]
	public void ExpPastTheThresholdRaisesTheLevelAndRefillsHp()
	{
		World.Start("op1");
		PlayerActor p = World.Player;
		p.hp = 4;
		// Nine exp stay below the level 2 threshold of 10 and leave hp alone. One more crosses the
		// threshold, and level 2 brings 15 max hp, a refill to 15, ap 7 and 35 exp for the next
		// level.
		p.AddExp(9);
		Assert.Equal(1, p.lv);
		Assert.Equal(4, p.hp);
		p.AddExp(1);
		Assert.Equal(2, p.lv);
		Assert.Equal(15, p.hp);
		Assert.Equal(15, p.maxhp);
		Assert.Equal(7, p.ap);
		Assert.Equal(35, p.nextExp);
		World.Idle(2);
		Assert.True(p.GetComponent<ParticleSystem>().isPlaying);
	}

	[Fact]
	public void DropsLandAndArePickedUpAndEquippedItemsWorkWhenTheyCan()
	{
		World.Start("op1");
		PlayerActor p = World.Player;
		Gm.CreateItem("RedPotion", new Vector3(64, 80, 0));
		World.Seconds(0.2f);
		Assert.Equal("Untagged", Object.FindObjectOfType<Item>().tag);
		World.Seconds(1.5f);
		Assert.Null(Object.FindObjectOfType<Item>());
		Assert.Equal(1, Count("RedPotion"));

		// Slot 3 holds the RedPotion. Pressing C at full hp leaves it unused; at hp 4, C drinks
		// it, sets hp to 10, empties the slot and unequips it.
		p.EquipItem(p.items[3]);
		World.Keys("C _1");
		Assert.Equal(1, Count("RedPotion"));
		p.hp = 4;
		World.Keys("C _1");
		Assert.Equal(10, p.hp);
		Assert.Equal(0, Count("RedPotion"));
		Assert.Equal("- none -", p.EquipItemName());

		Gm.ItemGetByName("Wing");
		p.EquipItem(p.items[5]);
		World.Keys("C");
		Assert.True(p.Ffly);
		Assert.Equal(0, Count("Wing"));
		World.Keys("UpArrow*20");
		Assert.Equal((3, 4), World.Tile(p));

		// Equipping the Dsring in slot 6 sets level 99 and ap 999. Afterwards AddExp(50) leaves
		// exp at 0, and the use is counted in the _ring_used_count flag.
		Gm.ItemGetByName("Dsring");
		p.EquipItem(p.items[6]);
		Assert.Equal(99, p.lv);
		Assert.Equal(999, p.ap);
		p.AddExp(50);
		Assert.Equal(0, p.exp);
		Assert.Equal(1, GameState.Instance.GetKeyInt("_ring_used_count"));
	}

	[Fact]
	public void HudBarsFollowThePlayerAndShowTheItem()
	{
		World.Start("op1");
		HudPlayer hud = World.Find<HudPlayer>("hud");
		PlayerActor p = World.Player;
		p.hp = 5;
		p.krm = 5;
		p.AddExp(5);
		World.Idle(1);
		Assert.Equal(133f + 44f, hud.maskHp.localPosition.x);
		Assert.Equal(133f + 21f, hud.maskKrm.localPosition.x);
		Assert.Equal(133f + 21f, hud.maskExp.localPosition.x);
		Gm.ItemGetByName("Dsring");
		p.EquipItem(p.items[6]);
		World.Idle(1);
		Assert.Equal("Dsring", hud.itemAnim.CurrentClip.name);
		p.EquipItem(p.items[6]);
		World.Idle(1);
		Assert.Equal("none", hud.itemAnim.CurrentClip.name);
	}

	[Fact]
	public void ABulletFliesLeftHurtsThePlayerAndVanishes()
	{
		World.Start("op1");
		GameObject bullet = GameObject.Find("bullet");
		// One second after the teleport to (10, 9), the bullet is between x 180 and 216 (16 * 16 -
		// 40) and the player is still unhurt. After 1.5 seconds more it has hit the player and
		// been destroyed.
		World.Teleport(10, 9);
		World.Seconds(1f);
		Assert.InRange(bullet.transform.position.x, 180f, 16 * 16 - 40f);
		Assert.Equal(10, World.Player.hp);
		World.Seconds(1.5f);
		Assert.True(World.Player.hp < 10);
		Assert.True(bullet == null);
	}

	[Fact]
	public void TheBoxGlowsAndSlidesTheDoorOpensAndTheDebugLineShows()
	{
		World.Start("op1");
		tk2dSprite box = World.Find<tk2dSprite>("theBox");
		Color before = box.color;
		World.Idle(10);
		Assert.NotEqual(before, box.color);
		box.SendMessage("Move");
		World.Seconds(4.2f);
		Assert.Equal(16f * 4, box.transform.position.y);

		DebugText.SetText("LV:1");
		World.Idle(1);
		Assert.Equal("LV:1", World.Find<tk2dTextMesh>("debugText").committed);

		ParticleController pc = World.Find<ParticleController>("Player");
		pc.Hide();
		Assert.False(pc.particle[0].isPlaying);
		pc.Show();
		Assert.True(pc.particle[0].isPlaying);

		// A second Start inside the same test replaces the world and its save folder with the
		// bossA level; OpenDoor then removes the door within one frame.
		World.Start("bossA");
		GameObject door = GameObject.Find("towerDoor");
		door.SendMessage("OpenDoor");
		World.Idle(1);
		Assert.True(door == null);
	}
}
