/*
 * Timeline action that asks Root to play one animation for one settings instance. It is stored in
 * keyframes, so its fields are binary-serialised with the timeline.
 */
using System;
using UnityEngine;
using quavevio.admin;
using quavevio.settings;
using quavevio;

namespace quavevio.timeline {
	[Serializable()]
	public class ActionPlayAnimation : IKeyframeAction {

		public int instance_id;
		public int animation_id;

		public ActionPlayAnimation (int animation_id, int instance_id) {
			this.animation_id = animation_id;
			this.instance_id = instance_id;
		}

		#region IKeyframeAction implementation
		/// <summary>
		/// Root is looked up on every call, so a Root must exist in the scene whenever the action
		/// runs.
		/// </summary>
		public void act() {
			Root root = UnityEngine.Object.FindObjectOfType<Root>();
			root.playAnimation(animation_id, instance_id);
		}
		#endregion
	}
}
