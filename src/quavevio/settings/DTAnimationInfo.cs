using UnityEngine;

namespace quavevio.settings {
	/// <summary>
	/// Describes one animation: its name, the package id its instances' files start with, the
	/// animation Root plays for it, and its fresh settings.
	/// </summary>
	public abstract class DTAnimationInfo : MonoBehaviour {
		public string animation_name;
		public string packageID;
		public DTAnimation prefabAnimation;

		public abstract DTSettings create_settings_instance();
	}
}
