using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the video file at filePath as a movie texture in targetImage.
/// </summary>
public class VideoFromFile : MonoBehaviour {
	public string filePath;
	public RawImage targetImage;

	private string loadedPath;

	/// <summary>
	/// Loads the file; without reload, a file that is already shown is kept.
	/// </summary>
	public void load(bool reload) {
		if (!reload && loadedPath == filePath) {
			return;
		}
		targetImage.texture = File.Exists(filePath) ? new WWW("file://" + Path.GetFullPath(filePath)).movie : null;
		loadedPath = filePath;
	}
}
