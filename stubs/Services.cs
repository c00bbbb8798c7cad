// Stand-in for UnityEngine's services and small components: Debug, Time, Input, Application,
// Resources, assets (TextAsset, AudioClip, Texture2D, Sprite), renderers, audio, particles,
// colliders and Physics.Raycast, Camera, Gizmos and Screen. Written from the calls in src/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using StbImageSharp;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[" + Time.frameCount + "] " + message); }
		public static void LogError(object message) { Log("ERROR " + message); }
	}

	public static class Time
	{
		/// <summary>The fixed step the host runs at.</summary>
		public static float deltaTime { get; set; } = 1f / 60f;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode
	{
		None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, LeftArrow, RightArrow, LeftControl, LeftShift, Return, Space, Escape
	}

	/// <summary>Keys the host holds down this frame.</summary>
	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

		internal static void SetKeys(IEnumerable<KeyCode> keys)
		{
			before = held;
			held = new HashSet<KeyCode>(keys);
		}
		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return held.Contains(k) && !before.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return !held.Contains(k) && before.Contains(k); }
		public static bool anyKeyDown { get { return held.Any(k => !before.Contains(k)); } }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = string.Empty;
		/// <summary>Saves go to the folder above it: by default the working folder.</summary>
		public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Data");

		/// <summary>Takes effect at the start of the next frame.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static void Quit()
		{
			foreach (MonoBehaviour b in Engine.behaviours.ToArray()) {
				var m = Engine.FindMethod(b.GetType(), "OnApplicationQuit", null, false);
				if (m != null && m.GetParameters().Length == 0) m.Invoke(b, null);
			}
			Engine.Quitted = true;
		}
	}

	/// <summary>Loads from the Resources folder beside the program: .txt/.bytes, .wav, .json.</summary>
	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object
		{
			// Each call builds a new object from the file, whereas Unity returns the same loaded
			// asset when one path is loaded again; a ScriptableObject comes from a .json file
			// here, not from a Unity asset.
			string f = Path.Combine(root, path);
			object r = null;
			if (typeof(T) == typeof(TextAsset)) {
				string file = new[] { f + ".txt", f + ".bytes" }.FirstOrDefault(File.Exists);
				if (file != null) r = new TextAsset { bytes = File.ReadAllBytes(file) };
			} else if (typeof(T) == typeof(AudioClip)) {
				if (File.Exists(f + ".wav")) r = new AudioClip();
			} else if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)) && File.Exists(f + ".json")) {
				r = JsonSerializer.Deserialize(File.ReadAllText(f + ".json"), typeof(T), new JsonSerializerOptions { IncludeFields = true });
			}
			if (r != null) ((Object)r).name = Path.GetFileName(path);
			return (T)r;
		}

		public static void UnloadUnusedAssets() { }
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
		public string text { get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); } }
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		/// <summary>
		/// Nothing is played: the clip's name is only logged, and Stop does nothing.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { Debug.Log("[Sound]" + clip.name); }
		public void Stop() { }
	}

	public class Texture : Object { }

	public enum TextureFormat { RGBA32 }

	public class Texture2D : Texture
	{
		public int width, height;
		Color[] pixels;

		public Texture2D(int width, int height) { Resize(width, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		void Resize(int w, int h)
		{
			width = w;
			height = h;
			pixels = new Color[w * h];
		}

		/// <summary>Rows from the bottom, as Unity stores them.</summary>
		public void SetPixels(int x, int y, int w, int h, Color[] colors)
		{
			for (int j = 0; j < h; j++)
				for (int i = 0; i < w; i++) pixels[(y + j) * width + x + i] = colors[j * w + i];
		}
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void Apply() { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		public bool LoadImage(byte[] data)
		{
			ImageResult img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
			Resize(img.Width, img.Height);
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					int p = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = new Color(img.Data[p], img.Data[p + 1], img.Data[p + 2], img.Data[p + 3]) / 255f;
				}
			}
			// True is always returned here, while Unity's LoadImage returns false for data it
			// cannot decode.
			return true;
		}
	}

	/// <summary>Nothing is drawn, so a sprite holds nothing.</summary>
	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite(); }
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		Material instance;
		/// <summary>The renderer's own material, made on first use.</summary>
		public Material material { get { return instance ?? (instance = new Material()); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Camera : Component { }

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Collider : Component { }

	/// <summary>A box around the object's position.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Holds(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return Mathf.Abs(d.x) <= size.x / 2 && Mathf.Abs(d.y) <= size.y / 2;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform;
		public float distance;
	}

	public static class Physics
	{
		/// <summary>A ray along z: the nearest box on the mask's layers that holds the point.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (BoxCollider c in Engine.SceneComponents().OfType<BoxCollider>()) {
				// Only boxes ahead along z count, and the distance is the z gap scaled by
				// direction.z, whereas Unity's Raycast follows the whole direction against every
				// collider shape.
				float d = (c.transform.position.z - origin.z) * direction.z;
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Holds(origin) || d < 0 || d > maxDistance || d >= hit.distance) continue;
				hit = new RaycastHit { collider = c, transform = c.transform, distance = d };
			}
			return hit.collider != null;
		}
	}

	/// <summary>Editor drawing: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}

	public static class Screen
	{
		public static bool showCursor = true;
	}
}
