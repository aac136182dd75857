// Stand-in for the part of Unity's player that hosts the game, not Unity's own: a register of scenes by
// name, the frame loop (a frame is 1/60 s), coroutines, and input read as lines of text:
//   wait SECONDS | key NAME | mouse down|move|up X Y | touch down|move|up FINGER X Y
//   set TARGET VALUE | send TARGET METHOD [ARG] | dump [TARGET] | quit
// TARGET is a GameObject's name or its #id from dump.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine {
	public sealed class Coroutine : YieldInstruction {
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		int frame, endFrame = -1;
		float resumeAt;
		object waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal void Step() {
			if (owner == null || !owner.gameObject.activeInHierarchy) {
				done = true;
				return;
			}
			try {
				done = !routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				done = true;
			}
			if (done) return;
			object y = routine.Current;
			frame = Host.frame;
			endFrame = y is WaitForEndOfFrame ? (Host.inEndOfFrame ? Host.frame + 1 : Host.frame) : -1;
			resumeAt = y is WaitForSeconds ? Time.time + ((WaitForSeconds) y).seconds : 0;
			waitFor = y is WWW || y is Coroutine ? y : null;
		}

		internal bool Ready(bool endOfFrame) {
			if (done || endOfFrame != endFrame >= 0) return false;
			if (endOfFrame) return endFrame <= Host.frame;
			if (frame >= Host.frame || Time.time < resumeAt) return false;
			return waitFor is WWW ? ((WWW) waitFor).WaitDone() : !(waitFor is Coroutine) || ((Coroutine) waitFor).done;
		}
	}

	// One pointer line of the host's input, handed to the touch library in its frame.
	public class PointerEvent {
		public bool mouse;
		public int finger;
		public string phase;
		public Vector2 position;
	}

	public static class Host {
		public static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<PointerEvent> PointerEvents = new List<PointerEvent>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static int frame;
		internal static bool inEndOfFrame, quitting;
		internal static string pendingScene;
		static List<PointerEvent> nextPointerEvents = new List<PointerEvent>();
		static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		static double time, unscaledTime;

		public static bool hasQuit { get { return quitting; } }

		// An empty world on the given data folder.
		public static void Reset(string dataPath) {
			System.Threading.Thread.CurrentThread.CurrentCulture = Invariant;
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			nextPointerEvents.Clear();
			nextKeys.Clear();
			frame = 0;
			quitting = false;
			pendingScene = null;
			Time.time = Time.unscaledTime = 0;
			time = unscaledTime = 0;
			Time.timeScale = 1;
			Time.captureFramerate = 0;
			Input.mouseHeld = false;
			Application.dataPath = dataPath;
			PlayerPrefs.Forget();
		}

		// Destroys the objects not kept by DontDestroyOnLoad and builds the scene.
		public static void LoadScene(string name) {
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null && !go.dontDestroyOnLoad) Lifecycle.DestroyNow(go);
			}
			scenes[name]();
		}

		internal static void Quit() {
			if (quitting) return;
			foreach (Component c in components.ToArray()) {
				if (c.live) Lifecycle.Send(c, "OnApplicationQuit");
			}
			PlayerPrefs.Save();
			quitting = true;
		}

		static void Frame() {
			frame++;
			unscaledTime += 1 / 60.0;
			time += Time.timeScale / 60.0;
			Time.unscaledTime = (float) unscaledTime;
			// Unlike Unity, where deltaTime is the measured frame time, every frame here advances
			// exactly 1/60 s scaled by timeScale, for example 1/120 s at a timeScale of 0.5.
			Time.deltaTime = Time.timeScale / 60f;
			Time.time = (float) time;
			Input.keysDown = nextKeys;
			nextKeys = new HashSet<KeyCode>();
			PointerEvents = nextPointerEvents;
			nextPointerEvents = new List<PointerEvent>();
			Input.mouseWentDown = false;
			foreach (PointerEvent e in PointerEvents.Where(p => p.mouse)) {
				Input.mousePosition = e.position;
				Input.mouseWentDown |= e.phase == "down";
				Input.mouseHeld = e.phase != "up";
			}
			// Physics is stepped exactly once per frame, before Start and Update. Unity runs its
			// physics on a fixed timestep, which can run zero or several times in a frame.
			Physics.Step();
			Component[] all = components.ToArray();
			foreach (Component c in all) {
				if (c.live && !c.started) {
					c.started = true;
					Lifecycle.Send(c, "Start");
				}
			}
			foreach (Component c in all) {
				if (c.live && c.started) Lifecycle.Send(c, "Update");
			}
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.Ready(false)) c.Step();
			}
			inEndOfFrame = true;
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.Ready(true)) c.Step();
			}
			inEndOfFrame = false;
			coroutines.RemoveAll(c => c.done);
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray()) {
				if (d.Value > Time.time) continue;
				destroyQueue.Remove(d);
				Lifecycle.DestroyNow(d.Key);
			}
			if (pendingScene != null) {
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
		}

		// Runs the first scene, then the commands of the input, one a line, until quit or its end.
		public static void Run(string firstScene, string dataPath, TextReader input, TextWriter output) {
			Reset(dataPath);
			LoadScene(firstScene);
			string line;
			while (!quitting && (line = input.ReadLine()) != null) {
				try {
					output.Write(Command(line));
				} catch (Exception e) {
					output.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
				}
			}
			Quit();
		}

		// Runs one command line; returns what it prints.
		public static string Command(string line) {
			string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return string.Empty;
			switch (w[0]) {
				case "wait":
					for (int n = (int) Math.Round(float.Parse(w[1], Invariant) * 60); n > 0 && !quitting; n--) Frame();
					return string.Empty;
				case "key":
					nextKeys.Add((KeyCode) Enum.Parse(typeof(KeyCode), w[1], true));
					return string.Empty;
				case "mouse":
				case "touch":
					bool mouse = w[0] == "mouse";
					int i = mouse ? 2 : 3;
					nextPointerEvents.Add(new PointerEvent { mouse = mouse, phase = w[1], finger = mouse ? 0 : int.Parse(w[2]),
						position = new Vector2(float.Parse(w[i], Invariant), float.Parse(w[i + 1], Invariant)) });
					return string.Empty;
				case "set":
					Set(Find(w[1]), string.Join(" ", w.Skip(2)));
					return string.Empty;
				case "send":
					Find(w[1]).SendMessage(w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
					return string.Empty;
				case "dump":
					var sb = new StringBuilder();
					foreach (GameObject go in w.Length > 1 ? new[] { Find(w[1]) } : objects.Where(o => o.transform.parent == null).ToArray()) Dump(go, 0, sb);
					return sb.ToString();
				case "quit":
					Quit();
					return string.Empty;
			}
			throw new ArgumentException("unknown command " + w[0]);
		}

		static GameObject Find(string target) {
			GameObject found = target.StartsWith("#")
				? objects.FirstOrDefault(o => "#" + o.id == target)
				: objects.Where(o => o.name == target).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
			if (found == null) throw new ArgumentException("no object " + target);
			return found;
		}

		// A user's edit of an InputField (text, then onEndEdit) or a Slider (value).
		static void Set(GameObject target, string value) {
			InputField field = target.GetComponent<InputField>() ?? target.GetComponentsInChildren<InputField>().FirstOrDefault();
			Slider slider = target.GetComponent<Slider>() ?? target.GetComponentsInChildren<Slider>().FirstOrDefault();
			if (field != null) {
				field.text = value;
				field.onEndEdit.Invoke(value);
			} else if (slider != null) {
				slider.value = float.Parse(value, Invariant);
			} else {
				throw new ArgumentException("no field or slider on " + target.name);
			}
		}

		static void Dump(GameObject go, int depth, StringBuilder sb) {
			sb.Append(' ', depth * 2).Append(go.name).Append(" #").Append(go.id);
			sb.Append(go.activeInHierarchy ? "" : " (inactive)").Append(" at ").Append(go.transform.position);
			foreach (Component c in go.components) {
				string shown = c.Describe();
				if (shown != null) sb.Append(" | ").Append(shown);
			}
			sb.AppendLine();
			foreach (Transform child in go.transform) Dump(child.gameObject, depth + 1, sb);
		}
	}
}
