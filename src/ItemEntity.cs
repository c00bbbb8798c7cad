/*
 * Describes one inventory item or an empty slot, filled from a data row. Initializing with no row,
 * or a null row, only sets the object name to null, leaving id -1, itemName "- none -" and kind
 * Null.
 */
using UnityEngine;

[System.Serializable]
public class ItemEntity : ScriptableObject {
	public enum Kind{
		Item,Weapon,Armor,Shield,Gold,Null
	}
	public int	id = -1;
	public string itemName = "- none -";
	public Kind	kind = Kind.Null;
	public int	count;
	public int	ap;
	public int	dp;
	public int	hp;
	public int	krm;
	public bool	usable;
	public int gold;
	public string		comment = string.Empty;

	public void Initialize(ItemData.Param p){
		if(p == null){
			name = "null";
			return;
		}
		id = p.id;
		name = p.name;
		itemName = p.itemName;
		ap = p.ap;
		dp = p.dp;
		hp = p.hp;
		krm = p.krm;
		usable = p.usable;
		gold = p.gold;
		// Kind strings must match exactly in lower case; any other value leaves kind as Null.
		if(p.kind == "item"){	kind = Kind.Item;}
		if(p.kind == "weapon"){	kind = Kind.Weapon;}
		if(p.kind == "armor"){kind = Kind.Armor;}
		if(p.kind == "shield"){kind = Kind.Shield;}
		if(p.kind == "gold"){kind = Kind.Gold;}
		comment = p.comment;
		// A freshly created entity counts as one item.
		count = 1;
	}
	public void Initialize(){
		name = "null";
	}
}
