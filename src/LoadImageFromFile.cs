/*
 * Loads an image file from disk into a Texture2D, and optionally wraps it in a centre-pivoted
 * Sprite.
 */
using UnityEngine;
using System.IO;

public class LoadImageFromFile {
	public static Texture2D LoadTexture(string filePath) {
		if (File.Exists(filePath)) {
			byte[] data = File.ReadAllBytes(filePath); 
			// LoadImage resizes the texture to the image's own dimensions, so the 4096 size here
			// is only a starting allocation.
			Texture2D texture = new Texture2D(4096, 4096, TextureFormat.ARGB32, false);
			texture.anisoLevel = 0;
			texture.filterMode = FilterMode.Bilinear;
			texture.LoadImage(data);
				
			return texture;
		}

		// A missing file gives null, and LoadSprite passes that null on.
		return null;
	}

	public static Sprite LoadSprite(string filePath) {
		Texture2D texture = LoadTexture(filePath);

		if (texture != null) {
			return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		} else {
			return null;
		}
	}
}
