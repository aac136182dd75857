using UnityEngine;
using UnityEngine.UI;

namespace quavevio.lib {
	/// <summary>
	/// A status text over the whole screen, shown until it is hidden.
	/// </summary>
	public class StatusFullscreen : MonoBehaviour {
		public Text text;

		public void showStatus(string status) {
			text.text = status;
			gameObject.SetActive(true);
		}

		public void hideStatus() {
			gameObject.SetActive(false);
		}
	}
}
