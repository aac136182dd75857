/*
 * NUnit tests that drive the Admin settings screen through the stub engine. Each test starts with
 * the Admin scene loaded and one second of frames run. It then works the screen's widgets by
 * sending messages, typing values and running host commands such as "send AdminScreen
 * saveSettings". It checks the blocks on screen, the settings objects and the files under the data
 * folder. Restart followed by a wait shows what survives being read back from disk. Pick drives a
 * real Windows Forms file dialog from a timer, because the dialog is only handled while browse is
 * running.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;
using quavevio.animations.big_bang;
using quavevio.animations.energy_trails;
using quavevio.settings;
using quavevio.timeline;
using quavevio.ui.settings;
using UnityEngine;
using Timer = System.Windows.Forms.Timer;

public class AdminTests : Scene {
	[SetUp]
	public void Start() {
		Load("Admin");
		Run("wait 1");
	}

	/// <summary>
	/// The default timeline's Big Bang settings, kept under the id big_bang_1; the cast throws if
	/// that entry holds another settings type.
	/// </summary>
	static DTS_Big_Bang BigBang { get { return (DTS_Big_Bang) Ui.dictSettings["big_bang_1"]; } }

	[Test]
	public void StartMakesTheDefaultTimelineOnceAndReadsItBack() {
		// A block's title is its animation name followed by its id number plus one, so
		// energy_trails_0 shows as Energy Trails1.
		CollectionAssert.AreEqual(new[] { "Energy Trails1", "Big Bang2" }, Blocks());
		Assert.That(Ui.dict_settings_ui.Values.SelectMany(s => s.dictSettingsUI.Values).All(r => !r.gameObject.activeSelf), "collapsed");
		// The add list offers all three animations, though the default timeline holds only two of
		// them.
		CollectionAssert.AreEqual(new[] { "Energy Trails", "Big Bang", "Line Connect" },
			Ui.GetComponentsInChildren<UIAnimationItem>().Select(i => i.ui_text.text));
		Assert.That(File.Exists(Path.Combine(dataPath, "settings/timeline.dat")) && File.Exists(SettingsFile("energy_trails_0")));

		// The index follows the order of the add list above: 2 is Line Connect, and 1 and 0 are
		// Big Bang and Energy Trails.
		Find<Timeline>().addNewAnimInstance(2);
		// The third block only shows after the restart if the new instance was written to disk and
		// read back.
		Restart();
		Run("wait 1");
		CollectionAssert.AreEqual(new[] { "Energy Trails1", "Big Bang2", "Line Connect3" }, Blocks());
	}

	[Test]
	public void AddRowsAddAnInstanceOfTheirAnimation() {
		foreach (UIAnimationItem item in Ui.GetComponentsInChildren<UIAnimationItem>()) {
			Send(item, "addInstance");
			// The wait gives the screen time to rebuild before the next row is sent its message.
			Run("wait 0.2");
		}
		CollectionAssert.AreEqual(new[] { "Energy Trails1", "Big Bang2", "Energy Trails3", "Big Bang4", "Line Connect5" }, Blocks());
		// A newly added Big Bang starts with 15 particles, the default.
		Assert.That(Row<DTS_UI_Int>("big_bang_3", "Particle Count").inputValue.text, Is.EqualTo("15"));
		Assert.That(Row<DTS_UI>("energy_trails_2", "Selected Trail(s)"), Is.Not.Null);
		Assert.That(new[] { "energy_trails_2", "big_bang_3", "line_connect_4" }.All(id => File.Exists(SettingsFile(id))));
	}

	[Test]
	public void DeleteRemovesTheBlockAndItsFile() {
		// The stub's SendMessage turns "true" into the bool the toggle takes; the block is
		// expanded before it is deleted.
		Send(Title("Energy Trails1"), "toggle", "true");
		Send(Title("Energy Trails1"), "delete");
		Run("wait 0.2");
		CollectionAssert.AreEqual(new[] { "Big Bang2" }, Blocks());
		Assert.That(File.Exists(SettingsFile("energy_trails_0")), Is.False);
		Send(Title("Big Bang2"), "toggle", "true");
		// Once Big Bang2 is expanded, the holder must contain exactly big_bang_1's rows, so no row
		// of the deleted block may linger there.
		CollectionAssert.AreEquivalent(Ui.dict_settings_ui["big_bang_1"].dictSettingsUI.Values, Ui.settingsHolder.GetComponentsInChildren<DTS_UI>(), "no row left from the deleted block");
	}

	[Test]
	public void MoveChangesTheOrderOnScreenAndInTheTimeline() {
		Send(Title("Energy Trails1"), "moveUp");
		Send(Title("Big Bang2"), "moveDown");
		Run("wait 0.2");
		// Moving the first block up and the last block down changes nothing.
		CollectionAssert.AreEqual(new[] { "Energy Trails1", "Big Bang2" }, Blocks(), "the first can't move up, the last can't move down");
		Send(Title("Big Bang2"), "moveUp");
		Run("wait 0.2");
		CollectionAssert.AreEqual(new[] { "Big Bang2", "Energy Trails1" }, Blocks());
		Restart();
		Run("wait 1");
		CollectionAssert.AreEqual(new[] { "Big Bang2", "Energy Trails1" }, Blocks());
	}

	[Test]
	public void TitleToggleExpandsAndCollapsesTheBlock() {
		DTS_UI row = Row<DTS_UI>("big_bang_1", "Particle Count");
		Send(Title("Big Bang2"), "toggle", "true");
		// Expanding one block must leave the other block's rows inactive.
		Assert.That(row.gameObject.activeInHierarchy && !Row<DTS_UI>("energy_trails_0", "Selected Trail(s)").gameObject.activeSelf);
		Send(Title("Big Bang2"), "toggle", "false");
		Assert.That(row.gameObject.activeSelf, Is.False);
	}

	[Test]
	public void IntRowTakesANumberAndIgnoresOtherText() {
		DTS_UI_Int row = Row<DTS_UI_Int>("big_bang_1", "Particle Count");
		Send(Title("Big Bang2"), "toggle", "true");
		Set(row, "20");
		// Text that is not a number is ignored: the item keeps 20 and the field is put back to
		// "20".
		Set(row, "many");
		Assert.That(BigBang.particle_count.value == 20 && row.inputValue.text == "20");
		Run("send AdminScreen saveSettings", "wait 0.2");
		// loadInstance reads the file that saveSettings wrote, so this checks the saved value
		// rather than the one in memory.
		Assert.That(((DTS_Big_Bang) quavevio.DTAnimation.loadInstance("big_bang_1")).particle_count.value, Is.EqualTo(20));
	}

	[Test]
	public void RowsReusedByARebuildEditTheirNewItem() {
		Send(Title("Energy Trails1"), "toggle", "true");
		Run("wait 0.1");
		Send(Title("Big Bang2"), "moveUp");
		Run("wait 0.2");
		Send(Title("Big Bang2"), "toggle", "true");
		Set(Row<DTS_UI_Int>("big_bang_1", "Particle Count"), "33");
		Assert.That(BigBang.particle_count.value, Is.EqualTo(33));
		// Only Particle Count was set, so sizeAnim must still hold 80, even though its row may
		// have been reused from an Energy Trails row with another range.
		Assert.That(BigBang.sizeAnim.value, Is.EqualTo(80), "a slider taken from a row of another range");
	}

	[Test]
	public void NewInstancesTakeAnUnusedId() {
		Send(Title("Energy Trails1"), "delete");
		Run("wait 0.2");
		Find<Timeline>().addNewAnimInstance(1);
		Find<Timeline>().addNewAnimInstance(0);
		Run("wait 0.2");
		// The deleted id 0 is not reused: the two new instances get ids 2 and 3, which show as Big
		// Bang3 and Energy Trails4.
		CollectionAssert.AreEqual(new[] { "Big Bang2", "Big Bang3", "Energy Trails4" }, Blocks());
	}

	[Test]
	public void IntRangeRowSetsTheWholePartAndMarksDirty() {
		var item = new DTS_Int_Range { item_name = "Count", valueMin = 2, valueMax = 9, value = 4 };
		DTS_UI template = Ui.settingsItems.First(m => m is DTS_UI_Int_Range);
		// The row is built straight from the Int Range template for an item that belongs to no
		// timeline block.
		var row = (DTS_UI_Int_Range) Ui.createSettingsItemUI("x", template, item);
		bool dirty = false;
		row.eventGotDirty += () => dirty = true;
		// The slider shows the item's value, 4, only after a frame has run.
		Run("wait 0.1");
		Assert.That(row.slider.value, Is.EqualTo(4));
		// "6.8" keeps only its whole part, 6, and is not rounded to 7.
		Set(row, "6.8");
		Assert.That(item.value == 6 && dirty);
		Set(row, "30");
		Assert.That(item.value, Is.EqualTo(9), "clamped to the item's range");
		var other = new DTS_Int_Range { item_name = "Other", valueMin = 20, valueMax = 30, value = 25 };
		// Presenting an item whose range is 20..30 must not clamp its 25 to the range 2..9 that
		// the row held before.
		row.present(other);
		Assert.That(other.value, Is.EqualTo(25), "the row reused for an item of another range");
	}

	[Test]
	public void ImagePicksAddAndRemoveTheirIndex() {
		var selected = Row<DTS_UI_Image_List_Multiple_Values>("energy_trails_0", "Selected Trail(s)");
		var multiple = Row<DTS_UI_Image_List_Multiple_Values>("energy_trails_0", "Multiple Trail(s)");
		var settings = (DTS_Energy_Trails) Ui.dictSettings["energy_trails_0"];
		Send(selected.list_ui_items[1], "click");
		CollectionAssert.AreEqual(new[] { 1 }, settings.trails.values, "the last pick stays");
		Send(selected.list_ui_items[4], "click");
		// A second click on an index takes it out again, so from [1], clicking 4 and then 1 leaves
		// [4].
		Send(selected.list_ui_items[1], "click");
		CollectionAssert.AreEqual(new[] { 4 }, settings.trails.values);
		Assert.That(selected.list_ui_items[4].selectedMark.activeSelf && !selected.list_ui_items[1].selectedMark.activeSelf);
		Send(multiple.list_ui_items[2], "click");
		Send(multiple.list_ui_items[2], "click");
		// Two clicks on the same index return the Multiple Trail(s) list to empty.
		Assert.That(settings.trailsDual.values, Is.Empty);
	}

	[Test]
	public void VideoRowShowsThePathAndTakesAPickedFile() {
		string video = Path.Combine(dataPath, "clip.ogg");
		// An empty file is enough, because the row's icon takes its texture name from the file
		// name alone.
		File.WriteAllText(video, "");
		var item = new DTS_Video_Path { item_name = "Video", value = video };
		var row = (DTS_UI_VideoFromFile) Ui.createSettingsItemUI("x", Ui.settingsItems.First(m => m is DTS_UI_VideoFromFile), item);
		Assert.That(row.textFilePath.text == video && row.bgIcon.targetImage.texture.name == "clip.ogg");

		string picked = Path.Combine(dataPath, "picked.mp4");
		File.WriteAllText(picked, "");
		Pick(picked, row.browse);
		Assert.That(item.value == picked && row.textFilePath.text == picked && row.bgIcon.targetImage.texture.name == "picked.mp4");
	}

	// Opens the file dialog through browse and, once it shows the folder with every image's thumbnail made, types the file's path and accepts it.
	// Accepting while Mono still makes thumbnails deadlocks the dialog.
	static void Pick(string file, Action browse) {
		var timer = new Timer { Interval = 100 };
		bool ready = false;
		timer.Tick += (s, e) => {
			// The dialog is taken to be the first open form.
			Form dialog = System.Windows.Forms.Application.OpenForms[0];
			try {
				if (!ready) {
					// Each tick only polls until every image in the listing has its thumbnail; the
					// path is typed on a later tick.
					ready = Thumbnailed(dialog.Controls.OfType<ListView>().First());
					return;
				}
				timer.Stop();
				// The path goes into the combo box that has the focus, the dialog's file name box.
				dialog.Controls.OfType<ComboBox>().First(c => c.Focused).Text = file;
				dialog.AcceptButton.PerformClick();
			} catch (Exception) {
				timer.Stop();
				dialog.Close();
			}
		};
		timer.Start();
		browse();
	}

	// Reads Mono's own list items: each holds an FSEntry whose Image is set once its thumbnail is made.
	static bool Thumbnailed(ListView files) {
		const System.Reflection.BindingFlags inner = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public;
		// An empty listing counts as not ready; entries that are not images need no thumbnail.
		return files.Items.Count > 0 && files.Items.Cast<ListViewItem>().All(item => {
			object entry = item.GetType().GetProperty("FSEntry", inner).GetValue(item);
			return !(bool) entry.GetType().GetMethod("IsImageFile", inner).Invoke(entry, null)
				|| entry.GetType().GetProperty("Image", inner).GetValue(entry) != null;
		});
	}

	[Test]
	public void BoolRowIsSavedAndReadBackAfterARestart() {
		Change("energy_trails_0", "Pool ball", "true");
		Run("send AdminScreen saveSettings", "wait 0.2");
		Restart();
		Run("wait 1");
		// The toggle can only be on after the restart if the saved file held true and was read
		// back.
		Assert.That(Row<DTS_UI_Bool>("energy_trails_0", "Pool ball").toggleValue.isOn);
	}

	[Test]
	public void FloatRangeRowKeepsTheFractionWithinTheRange() {
		Change("big_bang_1", "Dirt Amount", "0.3");
		Assert.That(BigBang.dirt_amount.value, Is.EqualTo(0.3f));
		Change("big_bang_1", "Dirt Amount", "2");
		// 2 is clamped to the row's maximum, 0.95.
		Assert.That(BigBang.dirt_amount.value, Is.EqualTo(0.95f));
	}

	[Test]
	public void ImageRowTakesAPickedImageThatThePlayerShows() {
		var row = Row<DTS_UI_ImageFromFile>("energy_trails_0", "Background Image");
		string picked = Path.Combine(dataPath, "default_images/bb_logo.png");
		Pick(picked, row.browse);
		Assert.That(row.textFilePath.text == picked && row.bgIcon.targetImage.sprite.rect.width == 256);
		Run("send AdminScreen play", "wait 0.2");
		// The stub Image starts at size 100, so a width of 256 shows the player sized its
		// background to the picked image.
		Assert.That(Find<quavevio.admin.Root>().BG.targetImage.size.x, Is.EqualTo(256));
	}

	[Test]
	public void SaveWritesEverythingAndClearRemovesIt() {
		BigBang.particle_count.value = 7;
		// The timeline file is deleted first, so its presence afterwards shows that saveSettings
		// wrote it again.
		File.Delete(Path.Combine(dataPath, "settings/timeline.dat"));
		Run("send AdminScreen saveSettings", "wait 0.2");
		Assert.That(((DTS_Big_Bang) quavevio.DTAnimation.loadInstance("big_bang_1")).particle_count.value, Is.EqualTo(7));
		Assert.That(File.Exists(Path.Combine(dataPath, "settings/timeline.dat")));

		Run("send AdminScreen clearSettings", "wait 0.2");
		Assert.That(Blocks(), Is.Empty);
		Assert.That(Find<Timeline>().timelineData.ListKeyframes, Is.Empty);
		// Clearing removes every instance file but writes an empty timeline.dat.
		Assert.That(Directory.GetFiles(Path.Combine(dataPath, "settings")).Select(Path.GetFileName), Is.EqualTo(new[] { "timeline.dat" }));
	}

	[Test]
	public void PlaySavesHidesTheScreenAndStartsThePlayer() {
		BigBang.particle_count.value = 9;
		Run("send AdminScreen play", "wait 0.2");
		Assert.That(((DTS_Big_Bang) quavevio.DTAnimation.loadInstance("big_bang_1")).particle_count.value, Is.EqualTo(9));
		// The settings screen is gone from the objects Find sees, and the player and the Energy
		// Trails animation are running.
		Assert.That(Find<UI_Settings>(), Is.Null);
		Assert.That(Find<Timeline_Player>() != null && Find<DTA_Energy_Trails>() != null);

		Run("send AdminScreen backToAdmin", "wait 0.2");
		Assert.That(Find<UI_Settings>() != null && Find<Timeline_Player>() == null && Find<DTA_Energy_Trails>() == null);
	}

	[Test]
	public void ExitSavesTheSettings() {
		BigBang.particle_count.value = 3;
		Run("send AdminScreen exit");
		Assert.That(Host.hasQuit);
		Assert.That(((DTS_Big_Bang) quavevio.DTAnimation.loadInstance("big_bang_1")).particle_count.value, Is.EqualTo(3));
	}

	[Test]
	public void UnreadableFilesAreKeptAndGiveNoBlock() {
		// A settings file that cannot be read drops only its own block; the other blocks still
		// load.
		File.WriteAllText(SettingsFile("energy_trails_0"), "broken");
		Restart();
		Run("wait 1");
		CollectionAssert.AreEqual(new[] { "Big Bang2" }, Blocks());

		// If timeline.dat cannot be read, no blocks are shown at all.
		File.WriteAllText(Path.Combine(dataPath, "settings/timeline.dat"), "broken");
		Restart();
		Run("wait 1");
		Assert.That(Blocks(), Is.Empty);
		// Neither unreadable file is overwritten or deleted by the restarts.
		Assert.That(File.ReadAllText(Path.Combine(dataPath, "settings/timeline.dat")) == "broken" && File.ReadAllText(SettingsFile("energy_trails_0")) == "broken");
	}
}
