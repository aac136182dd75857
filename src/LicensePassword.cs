/*
 * Toggles a UI InputField between masked password entry and plain text each time showHide is
 * called, and deactivates then reactivates the field's GameObject so it redraws.
 */
using UnityEngine;

public class LicensePassword : MonoBehaviour {
	public UnityEngine.UI.InputField text;
	/// <summary>
	/// While true, the next call switches to Standard (visible) text; the value flips after every
	/// call.
	/// </summary>
	private bool isShow = true; 

	public void showHide () {
		if (!isShow) {
			text.contentType = UnityEngine.UI.InputField.ContentType.Password;
		} else {
			text.contentType = UnityEngine.UI.InputField.ContentType.Standard;
		}

		((UnityEngine.Component)text).gameObject.SetActive(false);
		((UnityEngine.Component)text).gameObject.SetActive(true);
		Debug.Log ("text.contentType " + text.contentType);
		isShow = !isShow;
		text.text = text.text;
	}
}
