/*
 * Shows the player's equipped weapon, shield, armor and item names. Start must run first, since it
 * fetches the equip from the Player-tagged object that Setup reads.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class BuiEquip : Bui
{
	PlayerActor player;
	PlayerEquip eq;
	public BuiItemLabel weapon;
	public BuiItemLabel shield;
	public BuiItemLabel armor;
	public BuiItemLabel item;

	void Start ()
	{
		Initialize ();

		eq = GameObject.FindWithTag ("Player").GetComponent<PlayerActor> ().equip;
	}

	public void Setup ()
	{
		weapon.Setup (eq.WeaponName());
		shield.Setup (eq.ShieldName());
		armor.Setup (eq.ArmorName());
		item.Setup (eq.ItemName());
		Show ();
	}


}
