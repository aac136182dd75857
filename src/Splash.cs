/*
 * Plays the MovieTexture on this RawImage together with its audio, then loads the "Admin" scene.
 * It hands off when the movie ends, or earlier on a mouse click or key press. During playback,
 * timeScale, captureFramerate and vSync are overridden, and the first two are restored before the
 * scene loads.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {
	MovieTexture mov;
	int starting_frame_rate = 30;
	float starting_time_scale = 1.0f;

	void Start () {
		starting_time_scale = Time.timeScale;
		Time.timeScale = 1.0f;
		// Zero means no capture rate was set; it is kept so that state can be restored afterwards.
		if (Time.captureFramerate != 0) {
			starting_frame_rate = Time.captureFramerate;
		} else {
			starting_frame_rate = 0;
		}
		// A fixed capture rate of 60 makes the game clock advance by 1/60 s per frame; vSync is
		// turned off alongside it.
		Time.captureFramerate = 60;
		QualitySettings.vSyncCount = 0;

		mov = (MovieTexture) GetComponent<UnityEngine.UI.RawImage> ().texture;
		audio.clip = mov.audioClip;
		mov.filterMode = FilterMode.Point;
		mov.mipMapBias = 0;
		mov.anisoLevel = 0;
		mov.Play();
		audio.Play();
		StartCoroutine (loadStartScene());
	}

	IEnumerator loadStartScene() {
		// Waits one frame so Play has taken effect before isPlaying is tested.
		yield return 0;

		while (mov.isPlaying) {
			if (Input.GetMouseButton(0)) {
				break;
			}
			if (Input.anyKeyDown) {
				break;
			}
			yield return new WaitForEndOfFrame();
		}

		// vSyncCount stays at zero after the splash.
		Time.timeScale = starting_time_scale;
		Time.captureFramerate = starting_frame_rate;
		Application.LoadLevel("Admin");
	}
}
