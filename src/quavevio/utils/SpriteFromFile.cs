using UnityEngine;
using UnityEngine.UI;

namespace quavevio.utils {
	/// <summary>
	/// Shows the image file at filePath in targetImage.
	/// </summary>
	public class SpriteFromFile : MonoBehaviour {
		public string filePath;
		public Image targetImage;

		private string loadedPath;

		/// <summary>
		/// Loads the file; without reload, a file that is already shown is kept.
		/// </summary>
		public void load(bool reload) {
			if (!reload && loadedPath == filePath) {
				return;
			}
			destroy();
			targetImage.sprite = LoadImageFromFile.LoadSprite(filePath);
			loadedPath = filePath;
		}

		/// <summary>
		/// Frees what load made.
		/// </summary>
		public void destroy() {
			if (targetImage.sprite != null) {
				Destroy(targetImage.sprite.texture);
				Destroy(targetImage.sprite);
				targetImage.sprite = null;
			}
			loadedPath = null;
		}
	}
}
