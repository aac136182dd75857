/*
 * Plays the timeline keyframes in order and loops forever. Each action runs for its duration, and
 * the left or right arrow cuts a step short to go back or forward. Update only records the key as
 * a flag, and the coroutine reads the flag, so the two share isSwitchToNext and isSwitchToPrev.
 */
using UnityEngine;
using System.Collections;
using System;
using quavevio.admin;
using quavevio.timeline;

namespace quavevio.timeline {
	public class Timeline_Player : MonoBehaviour
	{
	

		private bool isSwitchToNext = false;
		private bool isSwitchToPrev = false;

		// Use this for initialization
		void Start ()
		{
			StartCoroutine(coroutine_timeline());
		}
		
		// Update is called once per frame
		void Update ()
		{
			// A later press overrides an earlier one that has not been handled yet; the coroutine
			// clears both flags after each step.
			if (Input.GetKeyDown(KeyCode.LeftArrow)) {
				isSwitchToNext = false;
				isSwitchToPrev = true;
			} else if (Input.GetKeyDown(KeyCode.RightArrow)) {
				isSwitchToNext = true;
				isSwitchToPrev = false;
			}
		}

		/// <summary>
		/// play the timeline as long as the timeline data available
		/// allow user to switch the timeline by clicking left or right key
		/// </summary>
		private IEnumerator coroutine_timeline () {
			// The TimelineData object is captured once, so a later loadTimeline that swaps in a
			// new object is not seen here.
			Timeline timeline = FindObjectOfType<Timeline>();
			TimelineData timelineData = timeline.timelineData;

			while (true) {
				int i = 0;
				// Count is read on every pass, so list edits during playback take effect; an empty
				// list idles, yielding once per frame.
				while(i < timelineData.ListKeyframes.Count) {
					KeyFrameData kd = timelineData.ListKeyframes[i];
					kd.action.act();

					float counter = 0;
					
					// Counts game time, so the wait stretches or shrinks with timeScale.
					while(counter < kd.duration && (!isSwitchToNext && !isSwitchToPrev)) {
						yield return new WaitForEndOfFrame();
						
						counter += Time.deltaTime;
					}
					
					// A step that simply times out advances exactly as a right-arrow press would.
					if(counter >= kd.duration && !isSwitchToNext && !isSwitchToPrev) {
						isSwitchToNext = true;
					}
					
					if(isSwitchToPrev) {
						i--;
					} else if(isSwitchToNext) {
						i++;
					}
					
					// Wraps around at both ends: going back from 0 jumps to the last keyframe, and
					// going past the end returns to 0.
					if(i < 0) {
						i = timelineData.ListKeyframes.Count-1;
					} else if(i >= timelineData.ListKeyframes.Count) {
						i = 0;
					}
					
					yield return new WaitForEndOfFrame();
					
					// Flags are cleared one frame after the switch, so a key pressed during that
					// frame is discarded.
					isSwitchToNext = false;
					isSwitchToPrev = false;
				}
				
				yield return 0;
			}
		}
	}
}
