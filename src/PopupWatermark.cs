using UnityEngine;

/// <summary>
/// The popup that Watermark brings up while the licence is not full.
/// </summary>
public class PopupWatermark : MonoBehaviour {
	public void show() {
		gameObject.SetActive(true);
	}
}
