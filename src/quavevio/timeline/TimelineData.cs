/*
 * Serializable list of keyframes, played in list order and saved whole by Timeline.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using quavevio.admin;

namespace quavevio.timeline {
	[Serializable()]
	public class TimelineData {
		private List<KeyFrameData> listKeyframes = new List<KeyFrameData>();

		/// <summary>
		/// Returns the live list, not a copy; Timeline reorders it in place.
		/// </summary>
		public List<KeyFrameData> ListKeyframes {
			get {
				return listKeyframes;
			}
		}

		public KeyFrameData addKeyframe(IKeyframeAction action, float duration) {
			KeyFrameData kd = new KeyFrameData(action, duration);
			listKeyframes.Add(kd);
			return kd;
		}

		public void removeKeyframe(KeyFrameData kd) {
			listKeyframes.Remove(kd);
		}

		/// <summary>
		/// An index outside the list throws ArgumentOutOfRangeException.
		/// </summary>
		public void removeKeyframe(int index) {
			listKeyframes.RemoveAt(index);
		}

		public void clear() {
			listKeyframes.Clear();
		}
	}
}
