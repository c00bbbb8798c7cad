using System;
using System.IO;

/// <summary>
/// Starts the game at a level and plays a key script:
///   dotnet run --project host -- --level op1 --keys "RightArrow*30 Z dump" [--frames N] [--data DIR]
/// It stops on Quit, after N frames, or 600 frames after the last key, and prints the screen.
/// </summary>
static class Program
{
	static int Main(string[] args)
	{
		string level = "boot", keys = string.Empty, data = null;
		int? frames = null;
		for (int i = 0; i + 1 < args.Length; i += 2) {
			switch (args[i]) {
			case "--level": level = args[i + 1]; break;
			case "--keys": keys = args[i + 1]; break;
			case "--frames": frames = int.Parse(args[i + 1]); break;
			case "--data": data = Path.GetFullPath(args[i + 1]); break;
			default:
				Console.Error.WriteLine("unknown option " + args[i]);
				return 2;
			}
		}
		Runner.Start(level, data);
		int run = Runner.Play(keys, frames ?? int.MaxValue);
		Runner.Idle((frames ?? run + 600) - run);
		Console.WriteLine(Runner.Screen());
		return 0;
	}
}
