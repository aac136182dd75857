// Stand-in for the Unity engine (UnityEngine), not the engine itself: its value types, maths, time,
// input, logging, player prefs, resources, the web request and the application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }

		public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { return Normalize(this); } }

		public static Vector3 Normalize(Vector3 v) { float m = v.magnitude; return m > 1e-5f ? v / m : zero; }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float m = d.magnitude;
			return m <= maxDistanceDelta || m == 0 ? target : current + d / m * maxDistanceDelta;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public override string ToString() { return string.Format(Host.Invariant, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Unity's order: z, then x, then y, in degrees.
		public static Quaternion Euler(Vector3 euler) {
			return Axis(euler.y, new Vector3(0, 1, 0)) * Axis(euler.x, new Vector3(1, 0, 0)) * Axis(euler.z, new Vector3(0, 0, 1));
		}

		static Quaternion Axis(float degrees, Vector3 axis) {
			float half = degrees * Mathf.Deg2Rad / 2;
			Vector3 n = axis * (float) Math.Sin(half);
			return new Quaternion(n.x, n.y, n.z, (float) Math.Cos(half));
		}

		public static Quaternion LookRotation(Vector3 forward) {
			Vector3 f = forward.normalized;
			return Euler(new Vector3(-(float) Math.Asin(f.y) * Mathf.Rad2Deg, (float) Math.Atan2(f.x, f.z) * Mathf.Rad2Deg, 0));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }

		public static Color Lerp(Color a, Color b, float t) {
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
		public static Color operator *(Color c, float d) { return new Color(c.r * d, c.g * d, c.b * d, c.a * d); }
		public override string ToString() { return string.Format(Host.Invariant, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a); }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf {
		public const float PI = (float) Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static float Sin(float f) { return (float) Math.Sin(f); }
		public static float Cos(float f) { return (float) Math.Cos(f); }
		public static float Sqrt(float f) { return (float) Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float) Math.Pow(f, p); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static float Clamp01(float f) { return Math.Max(0, Math.Min(1, f)); }
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float) random.NextDouble() * (max - min); }
	}

	public static class Time {
		public static float timeScale = 1f;
		public static int captureFramerate;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// The stub simply returns deltaTime; Unity smooths this value over several frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledTime { get; internal set; }
	}

	public enum KeyCode { Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow }

	public static class Input {
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static bool mouseHeld, mouseWentDown;
		public static Vector3 mousePosition { get; internal set; }
		public static bool anyKeyDown { get { return keysDown.Count > 0 || mouseWentDown; } }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Only button 0 is tracked here, so other buttons always read as not held, whereas Unity
		/// reports every mouse button.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
	}

	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}

	// Kept in a file in the data folder.
	public static class PlayerPrefs {
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.dataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath)) {
						foreach (string line in File.ReadAllLines(FilePath)) {
							string[] kv = line.Split('\t');
							if (kv.Length == 2) values[Uri.UnescapeDataString(kv[0])] = Uri.UnescapeDataString(kv[1]);
						}
					}
				}
				return values;
			}
		}

		internal static void Forget() { values = null; }

		public static void SetInt(string key, int value) { Values[key] = value.ToString(Host.Invariant); }
		public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; }

		public static int GetInt(string key, int defaultValue) {
			string s;
			int v;
			return Values.TryGetValue(key, out s) && int.TryParse(s, out v) ? v : defaultValue;
		}

		public static string GetString(string key, string defaultValue) {
			string s;
			return Values.TryGetValue(key, out s) ? s : defaultValue;
		}

		public static void Save() {
			File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
		}
	}

	public static class Resources {
		// An image file under the data folder's Resources/, by its path without the extension.
		public static T Load<T>(string path) where T : Object {
			string file = new[] { ".png", ".jpg" }.Select(e => Path.Combine(Application.dataPath, "Resources", path + e)).FirstOrDefault(File.Exists);
			// The stub loads only Sprite, from a .png or .jpg file, and returns null for any other
			// type; Unity's Resources.Load loads assets of any type.
			if (file == null || typeof(T) != typeof(Sprite)) return null;
			var texture = new Texture2D(2, 2);
			texture.LoadImage(File.ReadAllBytes(file));
			Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
			sprite.name = Path.GetFileNameWithoutExtension(file);
			return sprite as T;
		}
	}

	public static class Application {
		public static string dataPath { get; internal set; }
		public static void LoadLevel(string name) { Host.pendingScene = name; }
		public static void Quit() { Host.Quit(); }
	}

	// A real GET (http or file) off the main thread.
	public class WWW {
		readonly string url;
		readonly Task<byte[]> download;

		public WWW(string url) {
			this.url = url;
			download = Task.Run(() => new WebClient().DownloadData(url));
		}

		// The frames here don't run in real time: a coroutine that yields the request waits for its end.
		internal bool WaitDone() { return ((IAsyncResult) download).AsyncWaitHandle.WaitOne(); }
		public string error { get { return download.IsFaulted ? download.Exception.GetBaseException().Message : null; } }
		public string text { get { return download.IsCompleted && !download.IsFaulted ? System.Text.Encoding.UTF8.GetString(download.Result) : null; } }
		/// <summary>
		/// The stub makes a new MovieTexture on every call and sets only its name from the URL;
		/// nothing from the download is decoded, as Unity would do.
		/// </summary>
		public MovieTexture movie { get { return new MovieTexture { name = Path.GetFileName(new Uri(url).LocalPath) }; } }
	}
}
