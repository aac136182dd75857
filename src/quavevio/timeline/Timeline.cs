/*
 * Owns the timeline's keyframe list and keeps it in step with the per-instance animation settings
 * and the file on disk. Edits add or remove a keyframe together with its settings, save the whole
 * timeline, and then raise eventTimelineDataLoaded so listeners refresh. loadTimeline reads the
 * file and builds test data only when no file exists. Keyframe actions are assumed to be
 * ActionPlayAnimation throughout.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using quavevio.settings;
using quavevio.admin;
using quavevio.data;

namespace quavevio.timeline {
	public class Timeline : MonoBehaviour {
		/// <summary>
		/// Raised after loading and after every edit that changes the list; null when there are no
		/// listeners.
		/// </summary>
		public Action eventTimelineDataLoaded;
		[HideInInspector()]
		public TimelineData timelineData = new TimelineData();

		void Start () {
		}

		public void loadTimeline() {
			try {
				DT_SaveLoad saveLoad = FindObjectOfType<DT_SaveLoad> ();

				TimelineData td = (TimelineData) saveLoad.load (makeFilePath());
				// A file that exists but cannot be read leaves the current data in place and is
				// not overwritten with test data.
				if (td != null) {
					timelineData = td;
				} else if (!System.IO.File.Exists(makeFilePath())) {
					populateTestTimelineData();
				}

				notifyTimelineUpdated();
			} catch (Exception e) {
				Debug.LogError(e);
			}
		}

		void notifyTimelineUpdated() {
			if(eventTimelineDataLoaded != null) {
				eventTimelineDataLoaded();
			}
		}

		public void saveTimeLine() {
			DT_SaveLoad saveLoad = FindObjectOfType<DT_SaveLoad> ();
			saveLoad.save (makeFilePath(), timelineData);
		}

		private static string makeFilePath ()
		{
			// The folder sits under Application.dataPath, and it is created on every path lookup
			// so saving never fails for lack of a directory.
			string dirname = Application.dataPath + "/settings";
			string filename = dirname + "/timeline.dat";
			System.IO.Directory.CreateDirectory (dirname);
			return filename;
		}

		void populateTestTimelineData() {
			Debug.Log ("populate test timeline data");

			#region Test initialize

			// The post-increment passes 0 to addTestAnimInstance.
			int instance_id = 0;
			addTestAnimInstance(instance_id++, 1, 1);
			// getNextInstanceID then gives 1, since instance 0 already has a keyframe; saving is
			// left to the call below, and nothing is raised because loadTimeline raises
			// afterwards.
			addNewAnimInstance(1, false, false);

			saveTimeLine();

			#endregion
		}

		void addTestAnimInstance(int instance_id, int trail_no, int size) {
			Root root = UnityEngine.Object.FindObjectOfType<Root>();

			int foundIndex = 0;
			// Always uses animation index 0, and its settings are cast to the energy-trails type
			// below.
			timelineData.addKeyframe(new ActionPlayAnimation(foundIndex, instance_id), 20);
			DTAnimationInfo adata = root.animations[foundIndex];
			DTSettings dts = adata.create_settings_instance();

			dts.instance_name =  adata.animation_name + (instance_id+1);
			(dts as quavevio.animations.energy_trails.DTS_Energy_Trails).size.value = size;

			// The settings key is the animation's packageID followed by the instance number;
			// removeKeyframeSettings later asks Root.getPackageID for the key to delete.
			string packageId = adata.packageID + instance_id;
			DTAnimation.saveInstance(packageId, dts);
		}

		/// <summary>
		/// Same steps as addTestAnimInstance, but for animation index 1 and without setting a size.
		/// </summary>
		void addDefaultAnimBigBang(int instance_id) {
			Root root = FindObjectOfType<Root>();

			int foundIndex = 1;
			timelineData.addKeyframe(new ActionPlayAnimation(foundIndex, instance_id), 20);
			DTAnimationInfo adata = root.animations[foundIndex];
			DTSettings dts = adata.create_settings_instance();
			
			dts.instance_name =  adata.animation_name + (instance_id+1);
			
			string packageId = adata.packageID + instance_id;
			DTAnimation.saveInstance(packageId, dts);
		}


		/// <summary>
		/// Each keyframe gets a fresh instance number and its own saved settings, named after the
		/// animation plus instance number + 1.
		/// </summary>
		public void addNewAnimInstance(int animation_id, bool save, bool notifyUI) {
			int new_id = getNextInstanceID();
			Root root = UnityEngine.Object.FindObjectOfType<Root>();
			
			timelineData.addKeyframe(new ActionPlayAnimation(animation_id, new_id), 20);
			DTAnimationInfo adata = root.animations[animation_id];
			DTSettings dts = adata.create_settings_instance();
			
			dts.instance_name =  adata.animation_name + (new_id+1);
			
			string packageId = adata.packageID + new_id;
			DTAnimation.saveInstance(packageId, dts);
			
			if (save) {
				saveTimeLine();
			}

			if(notifyUI) {
				notifyTimelineUpdated();
			}
		}

		/// <summary>
		/// UI entry point: saves and notifies.
		/// </summary>
		public void addNewAnimInstance(int animation_id) {
			addNewAnimInstance(animation_id, true, true);
		}

		/// <summary>
		/// Go till get new_id so that nothing is existing by that id in timeline keyframe.
		/// </summary>
		/// <returns>The next instance ID.</returns>
		private int getNextInstanceID() {
			int new_id = 0;

			List<int> idList = new List<int>();
			foreach (KeyFrameData kd in timelineData.ListKeyframes) {
				idList.Add(((ActionPlayAnimation) kd.action).instance_id);
			}

			// Returns one past the first listed id whose successor is free: ids [0,1] give 2,
			// [0,2] give 1, and [2] give 3. An empty list gives 0.
			foreach(int id in idList) {
				if(id >= new_id) {
					new_id = id + 1;
					if(!idList.Contains(new_id)) {
						return new_id;
					}
				}
			}

			return new_id;
		}

		public void clearData() {
			// Settings must be removed while the keyframes still exist, because
			// removeKeyframeSettings reads the entry at each index.
			for(int i=0; i<timelineData.ListKeyframes.Count; i++) {
				removeKeyframeSettings(i);
			}

			timelineData.clear();
			saveTimeLine();

			notifyTimelineUpdated();
		}
		
		public void removeInstance(int order) {
			// The settings go first, for the same reason: the keyframe at order is still needed to
			// find the settings key.
			removeKeyframeSettings(order);
			timelineData.removeKeyframe(order);
			saveTimeLine();
			notifyTimelineUpdated();
		}

		void removeKeyframeSettings(int order) {
			Root root = UnityEngine.Object.FindObjectOfType<Root>();

			KeyFrameData kd = timelineData.ListKeyframes [order];
			ActionPlayAnimation ac = (ActionPlayAnimation) kd.action;

			string packageID = root.getPackageID(ac.animation_id, ac.instance_id);
			DTAnimation.removeInstance(packageID);
		}

		 /// <summary>
		 /// Index 0 is left where it is, but the timeline is still saved and listeners notified.
		 /// </summary>
		 public void moveUP(int order) {
			if (order > 0) {
				KeyFrameData kd = timelineData.ListKeyframes[order];
				timelineData.ListKeyframes.Remove(kd);
				timelineData.ListKeyframes.Insert(order - 1, kd);
			}

			saveTimeLine();
			notifyTimelineUpdated();
		}

		public void moveDown(int order) {
			// The last index is left where it is; moving an entry swaps it with its neighbour in
			// the list.
			if (order < timelineData.ListKeyframes.Count - 1) {
				KeyFrameData kd = timelineData.ListKeyframes[order];
				timelineData.ListKeyframes.Remove(kd);
				timelineData.ListKeyframes.Insert(order + 1, kd);
			}

			saveTimeLine();
			notifyTimelineUpdated();
		}
	}
}
