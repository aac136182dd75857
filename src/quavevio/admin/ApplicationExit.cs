/*
 * Calls eventApplicationExit, if it is set, when the application quits.
 */
using System;
using UnityEngine;

namespace quavevio.admin {
	public class ApplicationExit : MonoBehaviour {
		public Action eventApplicationExit;

		void OnApplicationQuit() {
			if (eventApplicationExit != null) {
				eventApplicationExit();
			}
		}
	}
}
