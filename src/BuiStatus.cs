/*
 * Status panel: Start finds the Player-tagged actor, and Setup writes its stats into labels and
 * shows the panel.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class BuiStatus : Bui
{
	PlayerActor player;
	public BuiItemLabel	hp;
	public BuiItemLabel	ap;
	public BuiItemLabel	dp;
	public BuiItemLabel	krm;
	public BuiItemLabel	level;
	public BuiItemLabel	exp;
	public BuiItemLabel	next;
	public BuiItemLabel	gold;

	void Start ()
	{
		Initialize ();

		player = GameObject.FindWithTag ("Player").GetComponent<PlayerActor> ();
	}

	public void Setup ()
	{
		// Both numbers are padded to width 3, so hp 7 of 120 shows as "  7/120".
		hp.Setup (string.Format ("{0,3}/{1,3}",player.hp,player.maxhp));
		krm.Setup (string.Format ("{0,3}/{1,3}",player.krm,player.maxkrm));
		ap.Setup (player.ap.ToString());
		dp.Setup (player.dp.ToString());
		level.Setup (player.lv.ToString());
		exp.Setup (player.exp.ToString());
		// At the top level, the next-level field shows MAX! instead of a number.
		next.Setup (player.lv==player.maxlv?"MAX!":player.nextExp.ToString ());
		gold.Setup (player.gold.ToString());
		Show ();
	}
	void Test ()
	{
		if (Input.GetKeyUp (KeyCode.I)) {
			Setup();
		}
		if (Input.GetKeyUp (KeyCode.O)) {
			FadeOut(BuiConfig.fadeTime);
		}
	}

}
