using UnityEngine;

public static class TransformExtension
{
	/// <summary>
	/// Snaps x and y to the nearest multiple of grid; z stays.
	/// </summary>
	public static void Align (this Transform t, int grid = 16)
	{
		Vector3 p = t.position;
		t.position = new Vector3 (Mathf.Round (p.x / grid) * grid, Mathf.Round (p.y / grid) * grid, p.z);
	}
}
