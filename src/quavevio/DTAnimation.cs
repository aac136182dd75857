using System;
using System.IO;
using UnityEngine;
using quavevio.data;
using quavevio.settings;

namespace quavevio {
	/// <summary>
	/// An animation that plays one instance's settings. Each instance's settings are kept in one file
	/// per package id under dataPath/settings.
	/// </summary>
	public abstract class DTAnimation : MonoBehaviour {
		[HideInInspector]
		public DTSettings settings;

		public event Action eventQuitDone;

		public virtual void Init() {
			gameObject.SetActive(true);
		}

		public abstract Type getSettingsType();

		public abstract void Initialize_Anim_To_Settings();

		public abstract void cancelInteractions();

		protected void fireEventQuitDone() {
			if (eventQuitDone != null) {
				eventQuitDone();
			}
		}

		/// <summary>
		/// Reaches the animation's own destroyPrefabAll, which fires eventQuitDone when it is gone.
		/// </summary>
		public void quit() {
			gameObject.SendMessage("destroyPrefabAll");
		}

		// Reached by quit() where the animation has no destroyPrefabAll of its own.
		void destroyPrefabAll() {
			cancelInteractions();
			fireEventQuitDone();
			Destroy(gameObject);
		}

		public static void saveInstance(string packageID, DTSettings settings) {
			FindObjectOfType<DT_SaveLoad>().save(makeFilePath(packageID), settings);
		}

		public static DTSettings loadInstance(string packageID) {
			return FindObjectOfType<DT_SaveLoad>().load(makeFilePath(packageID)) as DTSettings;
		}

		public static void removeInstance(string packageID) {
			File.Delete(makeFilePath(packageID));
		}

		private static string makeFilePath(string packageID) {
			string dirname = Application.dataPath + "/settings";
			Directory.CreateDirectory(dirname);
			return dirname + "/" + packageID + ".dat";
		}
	}
}
