using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Runs the game as Unity would: a new world at a level, keys fed frame by frame from a key script,
/// and the screen as text.
/// </summary>
public static class Runner
{
	public static TextWriter Out = Console.Out;

	/// <summary>
	/// A new world: everything from the last one is gone; the level, if any, loads on the next frame.
	/// </summary>
	public static void Start(string level, string dataPath = null)
	{
		Engine.Reset();
		BuMonoBehaviour._Fpause = BuMonoBehaviour._Fpause2 = false;
		tk2dSpriteAnimator.g_Paused = false;
		EventManager.FeventWait = false;
		EventManager.eventActionIndent = 0;
		DebugText.text = string.Empty;
		UnityEngine.Random.InitState(1);
		Levels.Register();
		if (dataPath != null) Application.dataPath = dataPath;
		if (level != null) Application.LoadLevel(level);
	}

	/// <summary>
	/// Plays a key script: KEY (one frame), KEY*N (held N frames), KEY+KEY, _N (N frames without
	/// keys), dump (prints the screen). KEY is a KeyCode name. Returns the frames run.
	/// </summary>
	public static int Play(string script, int limit = int.MaxValue)
	{
		int frames = 0;
		foreach (string token in (script ?? string.Empty).Split(new[] { ' ', '\t', '\n' }, StringSplitOptions.RemoveEmptyEntries)) {
			if (token == "dump") {
				Out.WriteLine(Screen());
				continue;
			}
			string[] part = token.Split('*');
			KeyCode[] keys = token[0] == '_' ? new KeyCode[0]
				: part[0].Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray();
			int n = token[0] == '_' ? int.Parse(token.Substring(1)) : part.Length > 1 ? int.Parse(part[1]) : 1;
			for (int i = 0; i < n && frames < limit && !Engine.Quitted; i++, frames++) Engine.Frame(keys);
		}
		return frames;
	}

	/// <summary>Frames without keys.</summary>
	public static void Idle(int n)
	{
		for (int i = 0; i < n && !Engine.Quitted; i++) Engine.Frame();
	}

	/// <summary>
	/// The screen as a player sees it: the level, the map around the camera with what stands on it,
	/// every visible text top to bottom, the pictures shown, and the player's state.
	/// </summary>
	public static string Screen()
	{
		StringBuilder s = new StringBuilder();
		s.AppendLine("=== frame " + Time.frameCount + ", level " + Application.loadedLevelName + " ===");
		GameObject map = GameObject.FindWithTag("map");
		GameObject cam = GameObject.Find("Main Camera");
		if (map != null && cam != null) {
			tk2dTileMap m = map.GetComponent<tk2dTileMap>();
			Dictionary<(int, int), char> things = new Dictionary<(int, int), char>();
			foreach (Actor a in UnityEngine.Object.FindObjectsOfType<Actor>()) {
				Vector3 p = a.transform.position;
				char c = a is PlayerActor ? '@' : a is BossActor ? 'B' : a is EnemyActor ? 'e' : a is BulletActor ? '-' : '?';
				things[((int)Math.Round(p.x / 16), (int)Math.Round(p.y / 16))] = c;
			}
			foreach (Item i in UnityEngine.Object.FindObjectsOfType<Item>()) {
				Vector3 p = i.transform.position;
				things[((int)Math.Round(p.x / 16), (int)Math.Round(p.y / 16))] = '$';
			}
			Vector3 c0 = cam.transform.position;
			int left = (int)Math.Round((c0.x - 160) / 16), top = (int)Math.Round((c0.y + 80) / 16);
			for (int y = top; y > top - 11; y--) {
				s.Append("  ");
				for (int x = left; x < left + 20; x++) {
					char c;
					int id = m.GetTileIdAtPosition(new Vector3(x * 16, y * 16, 0), 1);
					s.Append(things.TryGetValue((x, y), out c) ? c : id < 0 ? '.' : Levels.Tiles[id]);
				}
				s.AppendLine();
			}
		}
		Dissolve d = UnityEngine.Object.FindObjectOfType<Dissolve>();
		if (d != null && d.tex.GetPixels().Any(p => p.a > 0)) {
			s.AppendLine("  [fade " + d.tex.GetPixels().Count(p => p.a > 0) * 100 / 64 + "% black]");
		}
		var texts = UnityEngine.Object.FindObjectsOfType<tk2dTextMesh>()
			.Where(t => t.color.a > 0.01f && t.committed.Trim().Length > 0)
			.OrderByDescending(t => t.transform.position.y).ThenBy(t => t.transform.position.x);
		foreach (tk2dTextMesh t in texts) {
			s.AppendLine("  " + t.transform.parent?.name + "/" + t.name + ":");
			foreach (string line in t.committed.TrimEnd('\n').Split('\n')) s.AppendLine("    | " + line);
		}
		foreach (BuiSelect b in UnityEngine.Object.FindObjectsOfType<BuiSelect>().Where(b => b.Ffocus)) {
			s.AppendLine("  cursor " + b.name + ": " + Line(b.itemLabel, b.Index()));
		}
		foreach (BuiMultipageSelect b in UnityEngine.Object.FindObjectsOfType<BuiMultipageSelect>().Where(b => b.Ffocus)) {
			s.AppendLine("  cursor " + b.name + ": " + Line(b.itemLabel, b.Index() % b.itemParPage));
		}
		foreach (BuiItemPicture p in UnityEngine.Object.FindObjectsOfType<BuiItemPicture>().Where(p => p.color.a > 0.01f)) {
			s.AppendLine("  [picture " + p.pictureName + "]");
		}
		GameObject player = GameObject.FindWithTag("Player");
		if (player != null) {
			PlayerActor a = player.GetComponent<PlayerActor>();
			Vector3 p = player.transform.position;
			s.AppendLine("  player (" + Math.Round(p.x / 16) + "," + Math.Round(p.y / 16) + ") HP " + a.hp + "/" + a.maxhp
				+ " LV " + a.lv + " EXP " + a.exp + " GOLD " + a.gold + " KRM " + a.krm + "/" + a.maxkrm);
			if (a.equip != null && a.equip.weapon != null) {
				s.AppendLine("  weapon " + a.equip.WeaponName() + ", armor " + a.equip.ArmorName() + ", shield "
					+ a.equip.ShieldName() + ", item " + a.equip.ItemName());
			}
		}
		return s.ToString();
	}

	static string Line(BuiItemLabel label, int i)
	{
		string[] lines = label.GetComponent<tk2dTextMesh>().committed.Split('\n');
		return i >= 0 && i < lines.Length ? lines[i] : string.Empty;
	}
}
