using System;
using System.IO;
using NUnit.Framework;
using UnityEngine;

// Runs a scene that the start builds on a fresh copy of the data folder, driven by host commands.
public abstract class Scene {
	protected string dataPath;

	protected void Load(string scene) {
		dataPath = Path.Combine(Path.GetTempPath(), "touchshow-" + Guid.NewGuid().ToString("N"));
		Copy(Path.Combine(TestContext.CurrentContext.TestDirectory, "data"), dataPath);
		Host.Reset(dataPath);
		Scenes.Register();
		Host.LoadScene(scene);
	}

	static void Copy(string from, string to) {
		Directory.CreateDirectory(to);
		foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
		foreach (string d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
	}

	protected static string Run(params string[] lines) {
		string output = string.Empty;
		foreach (string line in lines) output += Host.Command(line);
		return output;
	}

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	[TearDown]
	public void Clean() {
		try { Directory.Delete(dataPath, true); } catch (Exception) { }
	}
}
