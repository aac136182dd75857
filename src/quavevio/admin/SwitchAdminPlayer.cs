/*
 * switchToPlayer raises eventSwitchToPlayer, hides the admin screen and activates a new copy of
 * the player template. switchToAdmin asks the scene's Root to quit its animation, destroys the
 * last copy and shows the admin screen again.
 */
using System;
using UnityEngine;
using quavevio.timeline;

namespace quavevio.admin {
	/// <summary>
	/// Switches between the admin screen and the player.
	/// </summary>
	public class SwitchAdminPlayer : MonoBehaviour {
		public Action eventSwitchToPlayer;
		public GameObject adminScreen;
		public Timeline_Player prefabPlayer;

		private Timeline_Player player;

		public void switchToPlayer() {
			if (eventSwitchToPlayer != null) {
				eventSwitchToPlayer();
			}
			adminScreen.SetActive(false);
			player = Instantiate(prefabPlayer) as Timeline_Player;
			player.gameObject.SetActive(true);
		}

		public void switchToAdmin() {
			FindObjectOfType<Root>().quitAnimation();
			if (player != null) {
				Destroy(player.gameObject);
			}
			adminScreen.SetActive(true);
		}
	}
}
