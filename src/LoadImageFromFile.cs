using UnityEngine;
using System.IO;

public class LoadImageFromFile {
	public static Texture2D LoadTexture(string filePath) {
		if (File.Exists(filePath)) {
			byte[] data = File.ReadAllBytes(filePath); 
			Texture2D text = new Texture2D(4096, 4096, TextureFormat.ARGB32, false);
			text.anisoLevel = 0;
			text.filterMode = FilterMode.Bilinear;
			text.LoadImage(data);
				
			return text;
		}

		return null;
	}

	public static Sprite LoadSprite(string filePath) {
		Texture2D text = LoadTexture(filePath);

		if (text != null) {
			return Sprite.Create(text, new Rect(0, 0, text.width, text.height), new Vector2(0.5f, 0.5f));
		} else {
			return null;
		}
	}
}
