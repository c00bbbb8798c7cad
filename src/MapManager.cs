/*
 * Answers tile questions on a 16-pixel grid by reading the tag number in the tile info of layer 1
 * of the map tagged map, and turns those answers into movement choices. All the Check methods go
 * through CheckMap; the go methods and goCheck reduce a requested direction to one step the
 * terrain allows, FindUp and FindDown pick which side to walk toward, and OpenDoor and BreakBlock
 * clear a cell and rebuild the map.
 */
using UnityEngine;

public class MapManager : MonoBehaviour
{

	tk2dTileMap tile;
	public int width = 128;
	public int height = 128;

	void Awake ()
	{
		tile = GameObject.FindGameObjectWithTag ("map").GetComponent<tk2dTileMap> ();
		width = tile.width;
		height = tile.height;

	}



	/// <summary>
	/// Offsets of one tile, 16 pixels, in each of the eight directions.
	/// </summary>
	public static Vector3 R = new Vector3 (16, 0, 0);
	public static Vector3 L = new Vector3 (-16, 0, 0);
	public static Vector3 RU = new Vector3 (16, 16, 0);
	public static Vector3 RD = new Vector3 (16, -16, 0);
	public static Vector3 LU = new Vector3 (-16, 16, 0);
	public static Vector3 LD = new Vector3 (-16, -16, 0);
	public static Vector3 U = new Vector3 (0, 16, 0);
	public static Vector3 D = new Vector3 (0, -16, 0);



	public bool CheckBlock (Vector3 pos)
	{
		return CheckMap (pos, 1, 3, 4);
	}

	public bool CheckFloor (Vector3 pos)
	{
		// Tests the tile below; the tag CheckStair tests counts as floor here, and
		// CheckFloorWithoutDamage leaves out the tag CheckDamageBlock tests.
		return CheckMap (pos + D, 1, 2, 3, 4);
	}

	public bool CheckFloorWithoutDamage (Vector3 pos)
	{
		return CheckMap (pos + D, 1, 2, 4);
	}

	public bool CheckStair (Vector3 pos)
	{
		return CheckMap (pos, 2);
	}

	public bool CheckStairOn (Vector3 pos)
	{
		return CheckMap (pos + D, 2);
	}

	public bool CheckDamageBlock (Vector3 pos)
	{
		return CheckMap (pos + D, 3);
	}

	public bool CheckDoor (Vector3 pos)
	{
		return CheckMap (pos, 4);
	}

	public bool CheckFall (Vector3 pos)
	{
		// Falling means the tile below is not floor and the current tile is not a stair.
		return !CheckFloor (pos) && !CheckStair (pos);
	}



	// 16ピクセルだけ動く
	public Dir8 goRight (Vector3 pos)
	{
		// When the way right is blocked, a stair lets the mover climb if up-right is free, or
		// descend if it stands on a stair and down-right is free with floor under it; otherwise it
		// stays put.
		if (CheckBlock (pos + R)) {
			if (CheckStair (pos) && !CheckBlock (pos + RU)) {
				return Dir8.Up;
			} else if (CheckStairOn (pos) && !CheckBlock (pos + RD) && !CheckFall (pos + RD)) {
				return Dir8.Down;
			} else {
				return Dir8.Neutral;
			}
		} else {
			return Dir8.Right;
		}
	}
	// 16ピクセルだけ動く
	public Dir8 goLeft (Vector3 pos)
	{
		if (CheckBlock (pos + L)) {
			if (CheckStair (pos) && !CheckBlock (pos + LU)) {
				return Dir8.Up;
			} else if (CheckStairOn (pos) && !CheckBlock (pos + LD) && !CheckFall (pos + LD)) {
				return Dir8.Down;
			} else {
				return Dir8.Neutral;
			}
		} else {
			return Dir8.Left;
		}
	}
	// 16ピクセルだけ動く
	public Dir8 goUp (Vector3 pos)
	{
		if (CheckStair (pos) && !CheckBlock (pos + U)) {
			return Dir8.Up;
		} else {
			return Dir8.Neutral;
		}
	}
	// 16ピクセルだけ動く
	public Dir8 goDown (Vector3 pos)
	{
		if ((CheckStair (pos) || CheckStairOn (pos)) && !CheckBlock (pos + D)) {
			return Dir8.Down;
		} else {
			return Dir8.Neutral;
		}
	}

	/// <summary>
	/// Diagonal requests prefer the vertical part: UpRight becomes Up if climbing works, otherwise
	/// whatever goRight allows.
	/// </summary>
	public Dir8 goCheck (Dir8 dir, Vector3 pos)
	{
		switch (dir) {
		case Dir8.Right:
			dir = goRight (pos);
			break;
		case Dir8.Left:
			dir = goLeft (pos);
			break;
		case Dir8.Up:
			dir = goUp (pos);
			break;
		case Dir8.Down:
			dir = goDown (pos);
			break;
		case Dir8.UpRight:
			dir = goUp (pos) == Dir8.Up ? Dir8.Up : goRight (pos);
			break;
		case Dir8.UpLeft:
			dir = goUp (pos) == Dir8.Up ? Dir8.Up : goLeft (pos);
			break;
		case Dir8.DownRight:
			dir = goDown (pos) == Dir8.Down ? Dir8.Down : goRight (pos);
			break;
		case Dir8.DownLeft:
			dir = goDown (pos) == Dir8.Down ? Dir8.Down : goLeft (pos);
			break;
		default:
			dir = Dir8.Neutral;
			break;
		}
		return dir;
	}


	/// <summary>
	/// Returns true when the neighbouring tile in that direction is blocked, false for Neutral or
	/// any other value.
	/// </summary>
	public bool flyCheck (Dir8 dir, Vector3 pos)
	{
		switch (dir) {
		case Dir8.Right:
			return CheckBlock (pos + R);
		case Dir8.Left:
			return CheckBlock (pos + L);
		case Dir8.Up:
			return CheckBlock (pos + U);
		case Dir8.Down:
			return CheckBlock (pos + D);
		case Dir8.UpRight:
			return CheckBlock (pos + RU);
		case Dir8.UpLeft:
			return CheckBlock (pos + LU);
		case Dir8.DownRight:
			return CheckBlock (pos + RD);
		case Dir8.DownLeft:
			return CheckBlock (pos + LD);
		default:
			return false;
		}		
	}



	// 上りがいがありそうな方の最寄りの向きを返す
	public Dir8 FindUp (Vector3 pos, Dir8 dir)
	{
		// 999 means no target on that side; each scan stops at a block or after 63 tiles.
		int r = 999;
		int l = 999;
		// 右
		for (int i = 1; i < 64; i++) {
			if (CheckBlock (pos + R * i)) {
				break;
			}
			if (CheckStair (pos + R * i)) {
				r = i;
				break;
			}
		}
		// 左
		for (int i = 1; i < 64; i++) {
			if (CheckBlock (pos + L * i)) {
				break;
			}
			if (CheckStair (pos + L * i)) {
				l = i;
				break;
			}
		}


		// The current heading wins unless the other side is at least 10 tiles nearer: heading
		// Right with r 12 and l 5 keeps Right since 12 < 15; with nothing found on either side the
		// heading is kept too, as 999 < 1009.
		if (dir == Dir8.Right && r < l + 10) {
			return Dir8.Right;
		} else if (dir == Dir8.Left && l < r + 10) {
			return Dir8.Left;
		}

		if (r < l) {
			return Dir8.Right;
		} else if (r > l) {
			return Dir8.Left;
		}
		return Dir8.Neutral;
	}


	// 下りがいがありそうな方の最寄りの向きを返す
	public Dir8 FindDown (Vector3 pos, Dir8 dir)
	{
		int r = 999;
		int l = 999;
		// 右		
		for (int i = 1; i < 64; i++) {
			if (CheckBlock (pos + R * i)) {
				break;
			}
			// A descent target is a tile standing on a stair or with no floor under it.
			if (CheckStairOn (pos + R * i) || !CheckFloor (pos + R * i)) {
				r = i;
				break;
			}
		}
		// 左
		for (int i = 1; i < 64; i++) {
			if (CheckBlock (pos + L * i)) {
				break;
			}
			if (CheckStairOn (pos + L * i) || !CheckFloor (pos + L * i)) {
				l = i;
				break;
			}
		}


		if (dir == Dir8.Right && r < l + 10) {
			return Dir8.Right;
		} else if (dir == Dir8.Left && l < r + 10) {
			return Dir8.Left;
		}

		if (r < l) {
			return Dir8.Right;
		} else if (r > l) {
			return Dir8.Left;
		}

		return Dir8.Neutral;
	}



	public bool OpenDoor (Vector3 pos)
	{
		if (CheckDoor (pos)) {
			int tilex;
			int tiley;

			if (tile.GetTileAtPosition (pos, out tilex, out tiley)) {
				// Id -1, which CheckMap reads as an empty cell, clears the door; Build must follow
				// for the change to take effect.
				tile.SetTile (tilex, tiley, 1, -1);
				tile.Build ();	
				return true;
			}
		}
		return false;
	}

	public bool BreakBlock (Vector3 pos)
	{
		if (CheckBlock (pos)) {
			int tilex;
			int tiley;
			if (tile.GetTileAtPosition (pos, out tilex, out tiley)) {
				tile.SetTile (tilex, tiley, 1, -1);
				tile.Build ();	
				return true;
			}
		}
		return false;
	}

	// 床の高さ 上から探索
	public float FloorHeight (Vector3 pos)
	{
		Vector3 npos = pos;
		// Steps y down one unit at a time from pos.y and returns the first height whose tile is
		// solid in the CheckBlock sense, or 0 if none is found above zero.
		for (float i = npos.y; i > 0; i--) {
			npos.y = i;
			if (CheckMap (npos, 1, 3, 4)) {
				return i;
			}
		}
		return 0;
	}

	bool CheckMap (Vector3 pos, params int[] tag)
	{
		// An empty cell matches no tag.
		int id = tile.GetTileIdAtPosition (pos, 1);
		if (id == -1) {
			return false;
		}
		int n = tile.GetTileInfoForTileId (id).intVal;
		foreach (int b in tag) {
			if (n == b) {
				return true;
			}
		}
		return false;
	}

}
