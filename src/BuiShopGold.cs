/*
 * Shop panel that writes four integers into labels and shows itself; Show fades only the items
 * that Start's Initialize put in guiItems.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class BuiShopGold : Bui
{
	public BuiItemLabel gold;
	public BuiItemLabel sum;
	public BuiItemLabel number1;
	public BuiItemLabel number2;

	void Start ()
	{
		Initialize ();
	}
	public void Setup (int g, int s, int n1, int n2)
	{
		gold.Setup (g.ToString());
		sum.Setup (s.ToString());
		number1.Setup (n1.ToString());
		number2.Setup (n2.ToString());
		Show ();
	}
}
