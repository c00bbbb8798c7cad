using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One world at a time: a level run by the host's builders, keys fed as the host feeds them.</summary>
public static class World
{
	public static StringWriter Log;
	public static string SaveDir;

	/// <summary>
	/// A new world at the level, run until its opening fade is over; its save folder is a new empty
	/// one unless the last world's saves are kept.
	/// </summary>
	public static void Start(string level, int frames = 40, bool keepSaves = false)
	{
		Log = new StringWriter();
		Console.SetOut(Log);
		Runner.Out = Log;
		if (!keepSaves) {
			if (SaveDir != null) Directory.Delete(SaveDir, true);
			SaveDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(SaveDir);
		}
		Runner.Start(level, Path.Combine(SaveDir, "Data"));
		Runner.Idle(frames);
	}

	/// <summary>An empty world for pieces that need no level.</summary>
	public static GameObject Bare(string name)
	{
		Start(null, 0);
		return new GameObject(name);
	}

	public static void Keys(string script) { Runner.Play(script); }
	public static void Idle(int frames) { Runner.Idle(frames); }
	public static void Seconds(float s) { Runner.Idle((int)Math.Ceiling(s * 60)); }

	public static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	public static PlayerActor Player { get { return Find<PlayerActor>("Player"); } }

	/// <summary>The tile an object stands on.</summary>
	public static (int, int) Tile(Component c)
	{
		Vector3 p = c.transform.position;
		return ((int)Math.Round(p.x / 16), (int)Math.Round(p.y / 16));
	}

	/// <summary>Puts the player on a tile, as a loaded save does, with the keys let go.</summary>
	public static void Teleport(int x, int y)
	{
		Idle(1);
		Find<PlayerController>("Player").PositionSetup(x, y);
		Idle(1);
	}

	public static bool Logged(string text) { return Log.ToString().Contains(text); }
}
