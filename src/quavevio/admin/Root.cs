/*
 * Starts the admin screen: it initializes the settings UI, lists each animation's name with its
 * index and loads the timeline. Play and quit requests only record the wanted animation and
 * instance, then start the switch coroutine unless one is already running. The coroutine quits the
 * playing animation and waits for its eventQuitDone, then builds the wanted one from its prefab
 * with its saved settings, or fresh ones.
 */
using System.Collections;
using UnityEngine;
using quavevio.settings;
using quavevio.timeline;
using quavevio.ui.settings;
using quavevio.utils;

namespace quavevio.admin {
	/// <summary>
	/// Starts the admin screen and plays one animation instance at a time: the playing one quits, and
	/// the next starts once its quit is done.
	/// </summary>
	public class Root : MonoBehaviour {
		public string version;
		public DTAnimationInfo[] animations;
		public SpriteFromFile BG;
		public SpriteFromFile Logo;

		private DTAnimation playingAnimation;
		/// <summary>
		/// -1 means no animation is wanted; quitAnimation and a finished switch set it.
		/// </summary>
		private int nextAnimationId = -1;
		private int nextInstanceId;
		private bool isSwitching;

		void Start() {
			FindObjectOfType<UI_Settings>().Init();
			UIAnimationList animationList = FindObjectOfType<UIAnimationList>();
			for (int i = 0; i < animations.Length; i++) {
				animationList.addTextAnimationName(animations[i].animation_name, i);
			}
			FindObjectOfType<Timeline>().loadTimeline();
		}

		public string getPackageID(int animation_id, int instance_id) {
			// The int is appended as text: packageID "clock" and instance 2 give "clock2", the
			// name of its settings file.
			return animations[animation_id].packageID + instance_id;
		}

		public void playAnimation(int animation_id, int instance_id) {
			nextAnimationId = animation_id;
			nextInstanceId = instance_id;
			if (!isSwitching) {
				StartCoroutine(taskSwitchAnimation());
			}
		}

		public void quitAnimation() {
			nextAnimationId = -1;
			if (!isSwitching) {
				StartCoroutine(taskSwitchAnimation());
			}
		}

		/// <summary>
		/// A request that comes while the playing animation quits replaces the one before it.
		/// </summary>
		IEnumerator taskSwitchAnimation() {
			isSwitching = true;
			if (playingAnimation != null) {
				bool isQuitDone = false;
				playingAnimation.eventQuitDone += delegate {
					isQuitDone = true;
				};
				playingAnimation.quit();
				playingAnimation = null;
				while (!isQuitDone) {
					yield return null;
				}
			}
			// Cleared before the start below, which runs without yielding, so no request can slip
			// in between.
			isSwitching = false;

			if (nextAnimationId >= 0) {
				DTAnimationInfo info = animations[nextAnimationId];
				DTAnimation anim = Instantiate(info.prefabAnimation) as DTAnimation;
				DTSettings dts = DTAnimation.loadInstance(getPackageID(nextAnimationId, nextInstanceId));
				if (dts == null || dts.GetType() != anim.getSettingsType()) {
					dts = info.create_settings_instance();
				}
				anim.settings = dts;
				anim.Init();
				anim.Initialize_Anim_To_Settings();
				playingAnimation = anim;
				nextAnimationId = -1;
			}
		}
	}
}
