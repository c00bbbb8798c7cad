/*
 * Saves a played game twice, changes it, overwrites the second file, then loads the first and
 * checks that place, money, exp, level, equipment and flags all come back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Save files and loading them.</summary>
public class SaveTests
{
	[Fact]
	public void SaveFilesKeepTheGameAndLoadBringsItBack()
	{
		World.Start("op1");
		GameManager gm = GameManager.instance;
		PlayerActor p = World.Player;
		World.Teleport(12, 2);
		gm.ItemGetByName("weapon1");
		p.EquipItem(p.items[7]);
		p.AddGold(50);
		p.AddExp(12);
		GameState.Instance.SetKeyBool("npc_met", true);
		gm.NewSave();
		gm.NewSave();
		Assert.Equal(new[] { "SaveData00.dat", "SaveData01.dat" }, SaveData.SaveList().OrderBy(n => n));
		Assert.StartsWith("LV:2\n", SaveData.SaveInfo("SaveData00.dat"));

		p.EquipItem(p.items[7]);
		p.AddGold(-100);
		p.AddExp(30);
		gm.Save("SaveData01.dat");
		Assert.StartsWith("LV:3\n", SaveData.SaveInfo("SaveData01.dat"));
		World.Teleport(3, 2);
		GameState.Instance.SetKeyBool("npc_met", false);

		// Loading 00 restores gold 150 (the 50 added on top of the starting 100) and level 2 (12
		// exp is past the threshold of 10), even after the later changes were saved into 01.
		gm.Load("SaveData00.dat");
		World.Seconds(1.2f);
		World.Idle(40);
		p = World.Player;
		Assert.Equal("op1", Application.loadedLevelName);
		Assert.Equal((12, 2), World.Tile(p));
		Assert.Equal(150, p.gold);
		Assert.Equal(12, p.exp);
		Assert.Equal(2, p.lv);
		Assert.Equal("weapon1", p.equip.WeaponName());
		Assert.Equal(1, p.items[7].count);
		Assert.True(GameState.Instance.GetKeyBool("npc_met"));
	}
}
