/*
 * Shared UI settings; the fade time drops to almost zero while input skipping is on.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public static class BuiConfig
{
	static public int grid = 8;
	static public int uiFontSize = 8;
	static public int messageFontSize = 12;
	static public float cursolWait = 0.2f;
	static public float messageWait = 0.001f;
	static public float fadeTime {
		get {
			return InputManager.Fskip ? 0.001f : 0.1f;
		}
	}
}
