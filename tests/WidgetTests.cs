/*
 * Drives a BuiSelect and a BuiMultipageSelect taken from the game's own menus by keys, and checks
 * the label text, the cursor, the index and the result.
 */
using UnityEngine;
using Xunit;

/// <summary>The Bui widgets as the menus use them.</summary>
public class WidgetTests
{
	static string Text(BuiItemLabel l) { return l.GetComponent<tk2dTextMesh>().committed; }

	[Fact]
	public void SelectSkipsGreyItemsAndWrapsMultipageTurnsPagesAndCancels()
	{
		World.Start("op1");
		BuiSelect sel = World.Find<EventMenu>("eventManager").select;
		sel.Setup(new[] { "ONE", "~TWO", "THREE" }, 0);
		World.Idle(10);
		Assert.Equal("ONE\n^c888fTWO^cffff\nTHREE\n", Text(sel.itemLabel));
		Assert.Equal(new Vector2(40, 40), sel.frame.GetComponent<tk2dSlicedSprite>().dimensions);
		float top = sel.cursor.transform.position.y;
		World.Keys("UpArrow _1");
		Assert.Equal(2, sel.Index());
		Assert.Equal(top - 16, sel.cursor.transform.position.y);
		// Going down from 2 wraps to 0, then reaches the greyed 1. Confirming there keeps the
		// select open; confirming on 2 closes it with selectedIndex 2.
		World.Keys("DownArrow _1 DownArrow _1 Z _1");
		Assert.Equal(1, sel.Index());
		Assert.True(sel.Ffocus);
		World.Keys("DownArrow _1 Z _1");
		Assert.False(sel.Ffocus);
		Assert.Equal(2, sel.selectedIndex);

		BuiMultipageSelect m = World.Find<ShopMenu>("shopMenu").buySel;
		m.Setup(new[] { "a", "b", "c", "d", "e", "f", "g" }, 0);
		World.Idle(10);
		Assert.Equal("a\nb\nc\nd\ne\n", Text(m.itemLabel));
		Assert.Equal("PAGE 1/2", m.pageCursol.textmesh.committed);
		// The list shows five rows per page. Right from row 3 moves to page 2 and lands on 6, the
		// last item, and going down from 6 wraps back to 0 on page 1.
		World.Keys("DownArrow _1 DownArrow _1 DownArrow _1 RightArrow _1");
		Assert.Equal("f\ng\n", Text(m.itemLabel));
		Assert.Equal(6, m.Index());
		World.Keys("DownArrow _1");
		Assert.Equal(0, m.Index());
		Assert.Equal("PAGE 1/2", m.pageCursol.textmesh.committed);
		World.Keys("X _1");
		Assert.False(m.Ffocus);
		Assert.Equal(-1, m.selectedIndex);
	}
}
