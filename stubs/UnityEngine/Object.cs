// Stand-in for the Unity engine (UnityEngine), not the engine itself: the object model, Instantiate as
// Unity's serializer copies, and the lifecycle messages (Awake, OnEnable, Start, Update, OnDisable,
// OnDestroy) reached by name as Unity reaches them. The frame loop is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return id; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
		public override int GetHashCode() { return id; }

		public static Object Instantiate(Object original) {
			var map = new Dictionary<Object, Object>();
			Lifecycle.Refresh(Copy(original, map));
			return map[original];
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Lifecycle.Refresh(copy);
			return map[original];
		}

		// The copied hierarchy, not yet awake; map takes each original object to its copy.
		static GameObject Copy(Object original, Dictionary<Object, Object> map) {
			GameObject source = original is Component ? ((Component) original).gameObject : original as GameObject;
			if (source == null) throw new ArgumentException("Instantiate takes a GameObject or a Component");
			GameObject copy = CopyTree(source, map);
			foreach (KeyValuePair<Object, Object> kvp in map) {
				if (kvp.Key is Component) Serializer.CopyFields(kvp.Key, kvp.Value, map);
			}
			return copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map) {
			var copy = new GameObject(map.Count == 0 ? source.name + "(Clone)" : source.name);
			copy.activeSelfField = source.activeSelfField;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				map[c] = copy.Attach((Component) Activator.CreateInstance(c.GetType(), true));
			}
			foreach (Transform child in source.transform.children) {
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.parentField = copy.transform;
				copy.transform.children.Add(childCopy.transform);
			}
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t) {
			if (IsNull(obj)) return;
			Host.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj) { Lifecycle.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is Component ? ((Component) target).gameObject : target as GameObject;
			if (go != null) go.dontDestroyOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T) FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type) {
			foreach (GameObject go in Host.objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c)) return c;
				}
			}
			return null;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool dontDestroyOnLoad;
		public string tag = "Untagged";
		readonly Transform transformField;

		public GameObject(string name) {
			this.name = name;
			Host.objects.Add(this);
			transformField = (Transform) Attach(new Transform());
		}

		public Transform transform { get { return transformField; } }
		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy {
			get { return !destroyed && activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal Component Attach(Component c) {
			c.gameObjectField = this;
			components.Add(c);
			Host.components.Add(c);
			return c;
		}

		public void SetActive(bool value) {
			if (activeSelfField == value) return;
			activeSelfField = value;
			Lifecycle.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T) AddComponent(typeof(T)); }

		public Component AddComponent(Type type) {
			Component c = Attach((Component) Activator.CreateInstance(type, true));
			Lifecycle.Refresh(c);
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T) return (T) (object) c;
			}
			return default(T);
		}

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T[] GetComponentsInChildren<T>() {
			var found = new List<T>();
			if (activeInHierarchy) {
				found.AddRange(components.OfType<T>());
				foreach (Transform child in transform) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		public void SendMessage(string methodName, object value) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				MethodInfo m = Lifecycle.Find(c.GetType(), methodName);
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				// The stub converts a string argument to the receiver's parameter type, so "true"
				// reaches a bool parameter; Unity's SendMessage does no such conversion.
				object[] args = ps.Length == 0 ? null : new[] { value is string && ps[0].ParameterType != typeof(string) ? Convert.ChangeType(value, ps[0].ParameterType) : value };
				received = true;
				try {
					m.Invoke(c, args);
				} catch (TargetInvocationException e) {
					Debug.LogException(e.InnerException);
				}
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object {
		internal GameObject gameObjectField;
		internal bool awoken, started, live;

		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField.transform; } }
		public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }

		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObjectField.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObjectField.GetComponentsInChildren<T>(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		internal virtual bool isEnabled { get { return true; } }
		// What a screen would show of this component, for the host's dump.
		internal virtual string Describe() { return null; }
	}

	public class Behaviour : Component {
		bool enabledField = true;

		public bool enabled {
			get { return enabledField; }
			set {
				if (enabledField == value) return;
				enabledField = value;
				Lifecycle.Refresh(this);
			}
		}

		internal override bool isEnabled { get { return enabledField; } }
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			Host.coroutines.Add(c);
			c.Step();
			return c;
		}
	}

	public class Transform : Component, IEnumerable {
		internal Transform parentField;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		/// <summary>
		/// A plain field that is never combined with the parent's rotation, whereas Unity's
		/// rotation is a world rotation built from localRotation and the parents.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			// The world position here only adds up the parents' local positions; Unity also
			// applies the parents' rotation and scale.
			get { return parentField == null ? localPosition : parentField.position + localPosition; }
			set { localPosition = parentField == null ? value : value - parentField.position; }
		}

		public Transform parent { get { return parentField; } }
		public int childCount { get { return children.Count; } }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays) {
			Vector3 world = position;
			if (parentField != null) parentField.children.Remove(this);
			parentField = p;
			if (p != null) p.children.Add(this);
			// Only the position is kept here; Unity's SetParent with worldPositionStays also
			// adjusts the local scale so the world scale stays, while this stub leaves localScale
			// as it is.
			if (worldPositionStays) position = world;
			Lifecycle.Refresh(gameObject);
		}

		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	// Calls the lifecycle messages by name, private ones too, the most derived declaration first.
	static class Lifecycle {
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static MethodInfo Find(Type type, string name) {
			Dictionary<string, MethodInfo> methods;
			if (!cache.TryGetValue(type, out methods)) cache[type] = methods = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (methods.TryGetValue(name, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name);
			}
			return methods[name] = m;
		}

		internal static void Send(Component c, string message, params object[] args) {
			MethodInfo m = Find(c.GetType(), message);
			if (m == null || m.GetParameters().Length != args.Length) return;
			try {
				m.Invoke(c, args.Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}

		internal static void Refresh(GameObject go) {
			foreach (Component c in go.components.ToArray()) Refresh(c);
			foreach (Transform child in go.transform) Refresh(child.gameObject);
		}

		internal static void Refresh(Component c) {
			if (c.destroyed) return;
			bool active = c.gameObject.activeInHierarchy;
			if (active && !c.awoken) {
				c.awoken = true;
				Send(c, "Awake");
			}
			bool shouldLive = c.gameObject.activeInHierarchy && c.isEnabled;
			if (shouldLive && !c.live) {
				c.live = true;
				Send(c, "OnEnable");
			} else if (!shouldLive && c.live) {
				c.live = false;
				Send(c, "OnDisable");
			}
		}

		internal static void DestroyNow(Object obj) {
			if (obj == null) return;
			var go = obj as GameObject;
			if (go != null) {
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
				Host.objects.Remove(go);
			}
			var comp = obj as Component;
			if (comp != null) {
				if (comp.live) {
					comp.live = false;
					Send(comp, "OnDisable");
				}
				if (comp.awoken) Send(comp, "OnDestroy");
				if (!(comp is Transform)) comp.gameObject.components.Remove(comp);
				Host.components.Remove(comp);
			}
			obj.destroyed = true;
		}
	}

	// Copies what Unity's serializer copies: public and [SerializeField] fields of plain types, strings,
	// enums, Unity objects, arrays and lists of these, and [Serializable] classes. A reference into the
	// copied hierarchy points at the copy.
	static class Serializer {
		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (!IsSerializable(f.FieldType)) continue;
					f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map));
				}
			}
		}

		static bool IsSerializable(Type t) {
			// The stub copies every value type, whereas Unity's serializer skips custom structs
			// that are not marked [Serializable].
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object Copy(object value, Type type, Dictionary<Object, Object> map) {
			if (value == null || type.IsValueType || value is string) return value;
			var o = value as Object;
			if (!ReferenceEquals(o, null)) {
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (type.IsArray) {
				var from = (Array) value;
				Array to = Array.CreateInstance(type.GetElementType(), from.Length);
				for (int i = 0; i < from.Length; i++) to.SetValue(Copy(from.GetValue(i), type.GetElementType(), map), i);
				return to;
			}
			if (value is IList) {
				var to = (IList) Activator.CreateInstance(type);
				foreach (object item in (IList) value) to.Add(Copy(item, type.GetGenericArguments()[0], map));
				return to;
			}
			object copy = Activator.CreateInstance(value.GetType(), true);
			CopyFields(value, copy, map);
			return copy;
		}
	}
}
