// Stand-in for 2D Toolkit (tk2d): sprites, sliced sprites, text meshes, the sprite animator with
// its clip library, and the tile map. Nothing is drawn; each holds what the game reads back.
using System;
using System.Linq;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
}

public class tk2dSlicedSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector2 dimensions;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
	/// <summary>What the screen shows: the text at the last Commit.</summary>
	public string committed = string.Empty;

	public void Commit() { committed = text; }
}

public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }
	public string name;
	public float fps = 30f;
	public int frames = 1;
	public WrapMode wrapMode;
}

public class tk2dSpriteAnimation
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimationClip GetClipByName(string name) { return clips.FirstOrDefault(c => c.name == name); }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	/// <summary>Stops the clock of every clip.</summary>
	public static bool g_Paused;
	public tk2dSpriteAnimation Library;
	public int DefaultClipId;
	public bool playAutomatically;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	public tk2dSpriteAnimationClip CurrentClip { get; private set; }
	public bool Playing { get; private set; }
	float clipTime;

	/// <summary>A name the library lacks plays as a blank looping clip.</summary>
	public void Play(string name)
	{
		if (Playing && CurrentClip.name == name) return;
		CurrentClip = (Library != null ? Library.GetClipByName(name) : null) ?? new tk2dSpriteAnimationClip { name = name };
		clipTime = 0f;
		Playing = true;
	}

	public bool IsPlaying(string name) { return Playing && CurrentClip.name == name; }

	public void Stop() { Playing = false; }

	void Start()
	{
		if (playAutomatically && Library != null) Play(Library.clips[DefaultClipId].name);
	}

	void Update()
	{
		if (!Playing || g_Paused) return;
		clipTime += Time.deltaTime;
		if (CurrentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && clipTime >= CurrentClip.frames / CurrentClip.fps) {
			Playing = false;
			if (AnimationCompleted != null) AnimationCompleted(this, CurrentClip);
		}
	}
}

public class tk2dTileMapData
{
	public class TileInfo
	{
		public int intVal;
	}
	public Vector3 tileSize = new Vector3(16, 16, 0);
	public TileInfo[] tileInfo = new TileInfo[0];
}

/// <summary>Layers of tile ids, row 0 at the bottom; -1 is an empty cell.</summary>
public class tk2dTileMap : MonoBehaviour
{
	public int width, height;
	public tk2dTileMapData data = new tk2dTileMapData();
	public int[][] layers = new int[0][];

	public bool GetTileAtPosition(Vector3 position, out int x, out int y)
	{
		Vector3 p = position - transform.position;
		x = (int)Math.Floor(p.x / data.tileSize.x);
		y = (int)Math.Floor(p.y / data.tileSize.y);
		return x >= 0 && y >= 0 && x < width && y < height;
	}

	public int GetTile(int x, int y, int layer) { return layers[layer][y * width + x]; }

	public int GetTileIdAtPosition(Vector3 position, int layer)
	{
		int x, y;
		return GetTileAtPosition(position, out x, out y) ? GetTile(x, y, layer) : -1;
	}

	public tk2dTileMapData.TileInfo GetTileInfoForTileId(int id) { return data.tileInfo[id]; }

	public void SetTile(int x, int y, int layer, int tile) { layers[layer][y * width + x] = tile; }

	public void Build() { }
}
