/*
 * Drives the status menu only by key scripts, then reads the text meshes the menu has committed to
 * check what it shows.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The status menu.</summary>
public class StatusMenuTests
{
	static string Text(Component c) { return c.GetComponent<tk2dTextMesh>().committed; }

	[Fact]
	public void MenuKeyShowsTheStatusEquipsAndSavesThenPlayGoesOn()
	{
		World.Start("op1");
		PlayerActor p = World.Player;
		GameManager.instance.ItemGetByName("RedPotion");
		GameManager.instance.ItemGetByName("weapon1");
		World.Keys("X*6 _20");
		StatusMenu m = World.Find<StatusMenu>("statusMenu");
		Assert.True(m.Ffocus);
		Assert.Equal(" 10/ 10", Text(m.statusWin.hp));
		Assert.Equal("5", Text(m.statusWin.ap));
		Assert.Equal("- none -", Text(m.equipWin.weapon));

		World.Keys("Z*6 _20");
		Assert.Equal(" RedPotion       1\n weapon1         1\n", Text(m.itemSel.itemLabel));
		// Moving down to weapon1 and confirming equips it, which raises ap from 5 to 8 and marks
		// the row with E; confirming again takes it off.
		World.Keys("DownArrow*6 _20 Z*6 _20");
		Assert.Equal("weapon1", Text(m.equipWin.weapon));
		Assert.Equal("8", Text(m.statusWin.ap));
		Assert.Equal(" RedPotion       1\nEweapon1         1\n", Text(m.itemSel.itemLabel));
		World.Keys("Z*6 _20");
		Assert.Equal("- none -", Text(m.equipWin.weapon));
		Assert.Equal(5, p.ap);

		World.Keys("X*6 _20 DownArrow*6 _20 Z*6 _20");
		Assert.Equal(" NEW\n", Text(m.saveSel.itemLabel));
		World.Keys("Z*6 _20");
		string file = Path.Combine(World.SaveDir, "SaveData00.dat");
		Assert.True(File.Exists(file));
		World.Keys("Z*6 _20");
		Assert.Equal(" SaveData00\n NEW\n", Text(m.saveSel.itemLabel));
		// With the file dated back to 2000, confirming on SaveData00 rewrites that same file,
		// which gets a new date, and does not create SaveData01.
		File.SetLastWriteTime(file, new System.DateTime(2000, 1, 1));
		World.Keys("Z*6 _20");
		Assert.NotEqual(2000, File.GetLastWriteTime(file).Year);
		Assert.False(File.Exists(Path.Combine(World.SaveDir, "SaveData01.dat")));
		World.Keys("Z*6 _20 DownArrow*6 _20 Z*6 _20");
		Assert.True(File.Exists(Path.Combine(World.SaveDir, "SaveData01.dat")));

		// Closing the menu clears the event wait, so the right key walks the player on to (4, 2).
		World.Keys("X*6 _20");
		Assert.False(m.Ffocus);
		Assert.False(EventManager.FeventWait);
		World.Keys("RightArrow*10");
		Assert.Equal((4, 2), World.Tile(p));
	}
}
