/*
 * One timeline step: the action to run and how many seconds it plays.
 */
using System;
using UnityEngine;

namespace quavevio.timeline {
	[Serializable()]
	public class KeyFrameData {
		public float duration;
		public IKeyframeAction action;

		public KeyFrameData(IKeyframeAction action, float duration) {
			this.action = action;
			this.duration = duration;
		}
	}
}
