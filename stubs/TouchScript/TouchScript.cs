// Stand-in for the TouchScript library, not the library itself: a small working replacement. Its touch
// manager turns the host's mouse and touch lines into touches, through the enabled input sources.
using System;
using System.Collections.Generic;
using System.Linq;
using TouchScript.InputSources;
using UnityEngine;

namespace TouchScript {
	public interface ITouch {
		int Id { get; }
		Vector2 Position { get; }
	}

	public class TouchEventArgs : EventArgs {
		public IList<ITouch> Touches { get; private set; }
		public TouchEventArgs(IList<ITouch> touches) { Touches = touches; }
	}

	public class TouchManager : MonoBehaviour {
		class TouchPoint : ITouch {
			public int Id { get; set; }
			public Vector2 Position { get; set; }
		}

		public event EventHandler<TouchEventArgs> TouchesBegan;
		public event EventHandler<TouchEventArgs> TouchesMoved;
		public event EventHandler<TouchEventArgs> TouchesEnded;

		readonly Dictionary<string, TouchPoint> active = new Dictionary<string, TouchPoint>();
		int nextId;

		// The scene's touch manager; null without one.
		public static TouchManager Instance { get { return FindObjectOfType<TouchManager>(); } }

		public IList<ITouch> ActiveTouches { get { return active.Values.Cast<ITouch>().ToList(); } }

		static bool IsOn(Behaviour source) { return source != null && source.enabled; }

		void Update() {
			var began = new List<ITouch>();
			var moved = new List<ITouch>();
			var ended = new List<ITouch>();
			// A disabled source passes nothing; a touch passed by two sources counts once.
			bool mousePassed = IsOn(FindObjectOfType<MouseInput>());
			bool touchPassed = IsOn(FindObjectOfType<Win7TouchInput>()) || IsOn(FindObjectOfType<Win8TouchInput>());
			foreach (PointerEvent e in Host.PointerEvents) {
				bool passed = e.mouse ? mousePassed : touchPassed;
				string key = (e.mouse ? "mouse" : "finger") + e.finger;
				TouchPoint t;
				if (!passed) continue;
				if (e.phase == "down" && !active.ContainsKey(key)) {
					active[key] = t = new TouchPoint { Id = nextId++, Position = e.position };
					began.Add(t);
				} else if (active.TryGetValue(key, out t)) {
					t.Position = e.position;
					if (e.phase == "up") {
						active.Remove(key);
						ended.Add(t);
					} else {
						moved.Add(t);
					}
				}
			}
			Raise(TouchesBegan, began);
			Raise(TouchesMoved, moved);
			Raise(TouchesEnded, ended);
		}

		void Raise(EventHandler<TouchEventArgs> handler, List<ITouch> touches) {
			if (handler != null && touches.Count > 0) handler(this, new TouchEventArgs(touches));
		}
	}
}

namespace TouchScript.InputSources {
	// The host's mouse lines.
	public class MouseInput : MonoBehaviour { }
	// The host's touch lines.
	public class Win7TouchInput : MonoBehaviour { }
	// The host's touch lines.
	public class Win8TouchInput : MonoBehaviour { }
}
