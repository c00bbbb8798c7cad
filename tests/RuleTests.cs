using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void ItemEntityTakesKindAndStatsFromItsRow()
	{
		ItemEntity e = ScriptableObject.CreateInstance<ItemEntity>();
		e.Initialize(new ItemData.Param { id = 7, name = "weapon1", itemName = "Sword", kind = "weapon", ap = 3, gold = 50 });
		Assert.Equal(ItemEntity.Kind.Weapon, e.kind);
		Assert.Equal(3, e.ap);
		Assert.Equal(1, e.count);

		ItemEntity missing = ScriptableObject.CreateInstance<ItemEntity>();
		missing.Initialize((ItemData.Param)null);
		Assert.Equal(ItemEntity.Kind.Null, missing.kind);
		Assert.Equal(-1, missing.id);
	}
}
