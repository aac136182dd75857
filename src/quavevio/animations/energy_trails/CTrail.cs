/*
 * Fades a trail out over durationDestroy seconds, then destroys it and raises
 * eventTrailDestroyDone. fadeOutAndDestroy stops particle looping and starts a coroutine that
 * lowers each listed material's color alpha and float property every frame. OnDestroy then
 * destroys the materials of the renderers on direct children.
 */
using UnityEngine;
using System.Collections;

namespace quavevio.animations.energy_trails
{
	/// <summary>
	/// One fade target; a null or empty colorID or floatID skips that property.
	/// </summary>
	[System.Serializable]public class TrailMaterialData
	{
		public Renderer renderer;
		public string colorID;
		public string floatID;
	}

	public class CTrail : MonoBehaviour
	{
		// in second
		public float	durationDestroy; 
		public TrailMaterialData[]	mat;

		public GameObject ball;
		/// <summary>
		/// Set by the first fadeOutAndDestroy call, so later calls start no second fade.
		/// </summary>
		public bool	isDestroyed;

		private float duration;

		public event System.Action eventTrailDestroyDone;

		void Start ()
		{
		
		}

		public void fadeOutAndDestroy(System.Action destroyDoneHandler) {
			if (destroyDoneHandler != null && ! isDestroyed) {
				eventTrailDestroyDone +=  destroyDoneHandler;

			}

			if (! isDestroyed) {
				isDestroyed = true;
				ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>();
				if (ps != null) {
					foreach (ParticleSystem p in ps) {
						// Non-looping systems stop emitting, and their live particles finish on
						// their own.
						p.loop = false;
					}
				}
				StartCoroutine(taskFadeOut());
			
			}
			else {
				// A repeat call answers only its own handler, at once.
				if (destroyDoneHandler != null) {
					destroyDoneHandler();
				}
			}


			
		}
		IEnumerator taskFadeOut() {
			// The fade begins one frame after the call.
			yield return 0;
			float t = 0.0f;

			while (t < durationDestroy) {
				t += Time.deltaTime;
				foreach (var td in mat) {
					if (td.colorID != null && ! td.colorID.Equals(string.Empty)) {
						Material m = td.renderer.material;
						Color c = m.GetColor(td.colorID);
						// Each frame removes deltaTime/durationDestroy, so with durationDestroy 2
						// and deltaTime 0.02, alpha drops by 0.01 per frame, about 1 over the
						// whole fade.
						c.a -= Time.deltaTime / durationDestroy;
						m.SetColor(td.colorID, c);

					}
					if (td.floatID != null && ! td.floatID.Equals(string.Empty)) {
						Material m = td.renderer.material;
						float c = m.GetFloat(td.floatID);
						c -= Time.deltaTime / durationDestroy;
						m.SetFloat(td.floatID, c);
					}

				}
				yield return new WaitForEndOfFrame();
			}


			// Unity defers Destroy to the end of the frame, so the event below still fires.
			Destroy(this.gameObject);

			if (eventTrailDestroyDone != null) {
				eventTrailDestroyDone();
			}
		}


		void OnDestroy() {
			// Only direct children are visited, not deeper descendants.
			foreach(Transform child in transform) {

				foreach (Renderer r in child.GetComponents<Renderer>()) {
					DestroyImmediate(r.material);
				}

			}
		
		
		}
		
	}
}
