using UnityEngine;
using UnityEngine.UI;

namespace quavevio.lib {
	/// <summary>
	/// Shows a status text for a moment.
	/// </summary>
	public class Toast : MonoBehaviour {
		public Text text;
		public float duration = 2f;

		private float hideTime;

		public void showStatus(string status) {
			text.text = status;
			hideTime = Time.time + duration;
			gameObject.SetActive(true);
		}

		void Update() {
			if (Time.time >= hideTime) {
				gameObject.SetActive(false);
			}
		}
	}
}
