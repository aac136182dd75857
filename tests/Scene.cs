using System;
using System.IO;
using System.Linq;
using NUnit.Framework;
using quavevio.ui.settings;
using UnityEngine;

// Runs a scene that the start builds, on a fresh copy of the data folder, driven by host commands.
public abstract class Scene {
	protected string dataPath;
	string scene;

	protected void Load(string sceneName) {
		scene = sceneName;
		dataPath = Path.Combine(Path.GetTempPath(), "touchshow-" + Guid.NewGuid().ToString("N"));
		Copy(Path.Combine(TestContext.CurrentContext.TestDirectory, "data"), dataPath);
		Restart();
	}

	// Starts the scene again on the same data folder.
	protected void Restart() {
		Host.Reset(dataPath);
		Scenes.Register();
		Host.LoadScene(scene);
	}

	static void Copy(string from, string to) {
		Directory.CreateDirectory(to);
		foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
		foreach (string d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
	}

	[TearDown]
	public void Clean() {
		Directory.Delete(dataPath, true);
	}

	protected static string Run(params string[] lines) {
		return string.Concat(lines.Select(Host.Command));
	}

	protected static void Send(Component target, string method, string arg = "") {
		Run("send #" + target.gameObject.GetInstanceID() + " " + method + " " + arg);
	}

	protected static void Set(Component target, string value) {
		Run("set #" + target.gameObject.GetInstanceID() + " " + value);
	}

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	protected string SettingsFile(string packageID) { return Path.Combine(dataPath, "settings", packageID + ".dat"); }

	protected static UI_Settings Ui { get { return Find<UI_Settings>(); } }

	// The instance names of the blocks, in screen order.
	protected static string[] Blocks() {
		return Ui.settingsHolder.GetComponentsInChildren<DTS_UI_Animation>().Select(t => t.textInstanceName.text).ToArray();
	}

	protected static DTS_UI_Animation Title(string instanceName) {
		return Ui.settingsHolder.GetComponentsInChildren<DTS_UI_Animation>().First(t => t.textInstanceName.text == instanceName);
	}

	// The row of a settings item, by its name, in the block of the instance.
	protected static T Row<T>(string packageID, string itemName) where T : DTS_UI {
		return Ui.dict_settings_ui[packageID].dictSettingsUI.First(kv => kv.Key.item_name == itemName).Value as T;
	}

	// The user expands the instance's block and flips the toggle or moves the slider of the item's row.
	protected static void Change(string packageID, string itemName, string value) {
		DTS_UI row = Row<DTS_UI>(packageID, itemName);
		Send(Title(Ui.dictSettings[packageID].instance_name), "toggle", "true");
		Run("wait 0.1");
		if (row is DTS_UI_Bool) Send(row, "toggle", value); else Set(row, value);
	}
}
