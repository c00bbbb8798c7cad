/*
 * Holds the four equipment slots. Setup fills every slot with one empty entity from GameManager,
 * Ap and Dp sum the slots' bonuses, and CheckEquip tests by reference whether an item sits in any
 * slot.
 */
using UnityEngine;

[System.Serializable]
public class PlayerEquip
{
	public ItemEntity weapon;
	public ItemEntity shield;
	public ItemEntity armor;
	public ItemEntity item;
	public void Setup(){
		ItemEntity e = GameManager.instance.CreateItemEntity();
		weapon = e;
		shield = e;
		armor = e;
		item = e;
	}
	public int Ap(){
		return weapon.ap + shield.ap + armor.ap + item.ap;
	}
	public int Dp(){
		return weapon.dp + shield.dp + armor.dp + item.dp;
	}
	public string WeaponName(){
		return weapon.itemName;
	}
	public string ShieldName(){
		return shield.itemName;
	}
	public string ArmorName(){
		return armor.itemName;
	}
	public string ItemName(){
		return item.itemName;
	}
		
	public bool CheckEquip(ItemEntity i){
		return (weapon == i || shield == i || armor == i || item == i);
	}
}
