// Stand-in for the Unity engine (UnityEngine), not the engine itself: cameras, rendering data (no
// renderer draws it), sound, physics triggers, yield instructions and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public const int screenWidth = 1920, screenHeight = 1080;
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;

		// The one tagged MainCamera.
		public static Camera main {
			get {
				foreach (GameObject go in Host.objects) {
					Camera c = go.tag == "MainCamera" && go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		// z is the distance from the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			// Unlike Unity, which uses the real screen size and the camera's rotation, this stub
			// maps from a fixed 1920 by 1080 screen and ignores rotation.
			float halfHeight = orthographic ? orthographicSize : position.z * (float) Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float unit = halfHeight / (screenHeight / 2f);
			return transform.position + new Vector3((position.x - screenWidth / 2f) * unit, (position.y - screenHeight / 2f) * unit, position.z);
		}

		internal override string Describe() {
			return orthographic ? "camera size " + orthographicSize.ToString("0.##", Host.Invariant) : "camera fov " + fieldOfView;
		}
	}

	public class Renderer : Component {
		public Material sharedMaterial;
		Material instance;

		// Each renderer gets its own copy on first use.
		public Material material {
			get {
				if (instance == null) instance = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
				return instance;
			}
		}
	}

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material() { }
		public Material(Material source) {
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Color GetColor(string propertyName) { Color c; colors.TryGetValue(propertyName, out c); return c; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public float GetFloat(string propertyName) { float f; floats.TryGetValue(propertyName, out f); return f; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
	}

	public enum TextureFormat { ARGB32 }
	public enum FilterMode { Point, Bilinear }

	public class Texture : Object {
		public int width, height;
		public FilterMode filterMode;
		public int anisoLevel;
		public float mipMapBias;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// Decodes the bytes and takes their size.
		public bool LoadImage(byte[] data) {
			try {
				using (var stream = new MemoryStream(data))
				using (var image = System.Drawing.Image.FromStream(stream)) {
					// Unity's LoadImage also loads the pixels; this stub keeps only the width and
					// height.
					width = image.Width;
					height = image.Height;
				}
				return true;
			} catch (Exception) {
				return false;
			}
		}
	}

	public class MovieTexture : Texture {
		public AudioClip audioClip;
		public float duration;
		float startedAt = -1;

		public void Play() { startedAt = Time.unscaledTime; }
		public bool isPlaying { get { return startedAt >= 0 && Time.unscaledTime - startedAt < duration; } }
	}

	public class Sprite : Object {
		public Texture2D texture;
		public Rect rect;

		/// <summary>
		/// The pivot is ignored here, unlike in Unity.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying;
		/// <summary>
		/// In this stub isPlaying stays true after Play, whereas Unity clears it when a non-looping
		/// clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public class Light : Behaviour {
		public Color color = Color.white;
		internal override string Describe() { return "light " + color; }
	}

	public class LineRenderer : Renderer {
		readonly List<Vector3> points = new List<Vector3>();

		public void SetVertexCount(int count) {
			while (points.Count > count) points.RemoveAt(points.Count - 1);
			while (points.Count < count) points.Add(Vector3.zero);
		}
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
		internal override string Describe() { return "line " + string.Join(" ", points); }
	}

	public class ParticleSystem : Component {
		public bool loop = true;
	}

	public class Collider : Component { }

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	public static class Physics {
		static HashSet<string> touching = new HashSet<string>();

		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			return Live().Where(c => Vector3.Distance(position, c.transform.position) <= radius + c.radius).ToArray();
		}

		static SphereCollider[] Live() { return Host.components.OfType<SphereCollider>().Where(c => c.gameObject.activeInHierarchy).ToArray(); }

		// OnTriggerEnter on both objects when two sphere colliders start to overlap.
		internal static void Step() {
			SphereCollider[] all = Live();
			var now = new HashSet<string>();
			for (int i = 0; i < all.Length; i++) {
				for (int j = i + 1; j < all.Length; j++) {
					SphereCollider a = all[i], b = all[j];
					// Any two active sphere colliders closer than their summed radii fire
					// OnTriggerEnter here. Unity also requires one of the colliders to be a
					// trigger and a Rigidbody on at least one side.
					if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
					string key = Math.Min(a.id, b.id) + ":" + Math.Max(a.id, b.id);
					now.Add(key);
					if (touching.Contains(key)) continue;
					foreach (Component c in a.gameObject.components.ToArray()) Lifecycle.Send(c, "OnTriggerEnter", b);
					foreach (Component c in b.gameObject.components.ToArray()) Lifecycle.Send(c, "OnTriggerEnter", a);
				}
			}
			touching = now;
		}
	}

	public static class QualitySettings {
		public static int vSyncCount;
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
