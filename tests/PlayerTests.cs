/*
 * Drives the Admin scene through scripted input and timed waits, then inspects the live animation
 * objects to check how the timeline plays, switches and cleans up its animations. Each test starts
 * from the setup method, which loads the scene and waits a second before anything is sent.
 * Commands go to the shared Run helper as strings, and Find returns the current instance or null,
 * so a null check is how the tests tell which animation is on screen. Waits are in seconds of real
 * time.
 */
using System.Linq;
using NUnit.Framework;
using quavevio.animations.big_bang;
using quavevio.animations.energy_trails;
using quavevio.timeline;
using quavevio.ui.settings;
using UnityEngine;

public class PlayerTests : Scene {
	[SetUp]
	public void Start() {
		Load("Admin");
		Run("wait 1");
	}

	[Test]
	public void TimelinePlaysEachInstanceForItsDurationAndLoops() {
		// With the one-second setup wait, Energy Trails is still up at 20.5 s and gives way to Big
		// Bang by 21.5 s.
		Run("send AdminScreen play", "wait 19.5");
		Assert.That(Find<DTA_Energy_Trails>(), Is.Not.Null);
		Run("wait 1");
		Assert.That(Find<DTA_Big_Bang>() != null && Find<DTA_Energy_Trails>() == null);
		Run("wait 10");
		// Ten real seconds are enough because Big Bang runs with a time scale of 2, which the Big
		// Bang test asserts.
		Assert.That(Find<DTA_Energy_Trails>() != null && Find<DTA_Big_Bang>() == null, "Big Bang's 20 s run at double speed");
	}

	[Test]
	public void ArrowsSwitchOnceThePlayingAnimationHasQuit() {
		// A finger is held before the arrow key, so the switch has to wait for the trails to fade.
		Run("send AdminScreen play", "wait 0.2", "touch down 1 960 540", "wait 0.1", "key RightArrow", "wait 0.5");
		Assert.That(Find<DTA_Energy_Trails>() != null && Find<DTA_Big_Bang>() == null, "the trails fade first");
		Run("touch up 1 960 540", "wait 1");
		Assert.That(Find<DTA_Big_Bang>() != null && Find<DTA_Energy_Trails>() == null);
		Run("key LeftArrow", "wait 0.1");
		Assert.That(Find<DTA_Energy_Trails>(), Is.Not.Null);
	}

	[Test]
	public void EnergyTrailsFollowTheFingerAndFadeAfterIt() {
		// The expected list below also holds Trail1, which is already on before items 3 and 5 are
		// clicked.
		var multiple = Row<DTS_UI_Image_List_Multiple_Values>("energy_trails_0", "Multiple Trail(s)");
		Send(multiple.list_ui_items[3], "click");
		Send(multiple.list_ui_items[5], "click");
		Run("send AdminScreen play", "wait 0.2", "touch down 1 960 540", "wait 0.1");
		DTA_Energy_Trails et = Find<DTA_Energy_Trails>();
		CTrail[] trails = et.trail_holder.GetComponentsInChildren<CTrail>();
		CollectionAssert.AreEqual(new[] { "Trail1(Clone)", "Trail3(Clone)", "Trail5(Clone)" }, trails.Select(t => t.name));
		Assert.That(trails[0].ball.activeSelf, Is.False);
		Run("touch move 1 1230 540", "wait 0.1");
		// With 960,540 as the centre, the 270-pixel move lands at x = 3.
		Assert.That(trails.All(t => t.transform.position.x == 3 && t.transform.position.y == 0));
		Run("touch up 1 1230 540", "wait 0.5");
		// At 0.5 s after lifting, the trails still exist and are fading. By 1.1 s the holder is
		// empty.
		Assert.That(trails.All(t => t != null), "fading");
		Run("wait 0.6");
		Assert.That(et.trail_holder.childCount, Is.EqualTo(0));
	}

	[Test]
	public void MeteorsShowAndPoolBallsHideTheLowerFingersTrailsWhileTheyMeet() {
		Change("energy_trails_0", "Meteors", "true");
		Change("energy_trails_0", "Pool ball", "true");
		// The two fingers are 40 pixels apart, so their sets meet at once. The set with the lower
		// key is the one hidden.
		Run("send AdminScreen play", "wait 0.2", "touch down 1 960 540", "touch down 2 1000 540", "wait 0.1");
		DTA_Energy_Trails et = Find<DTA_Energy_Trails>();
		CTrail lower = et.cachePrefabs[et.cachePrefabs.Keys.Min()].trails[0], higher = et.cachePrefabs[et.cachePrefabs.Keys.Max()].trails[0];
		Assert.That(higher.ball.activeSelf && et.cachePrefabs.Values.All(c => c.listOtherElement.Single().GetComponent<PoolBall>() != null));
		Assert.That(!lower.gameObject.activeSelf && higher.gameObject.activeSelf);
		Run("touch move 2 1500 540", "wait 0.1");
		Assert.That(lower.gameObject.activeSelf, "shown again once they part");
		// Finger 3 lands next to finger 2, which hides finger 2's trails. Lifting finger 2 while
		// hidden must drop its whole set, so only fingers 1 and 3 remain.
		Run("touch down 3 1540 540", "wait 0.1", "touch up 2 1500 540", "wait 0.6");
		Assert.That(et.cachePrefabs.Count, Is.EqualTo(2), "a hidden finger's set is gone when it lifts");
		// Moving finger 1 next to finger 3 hides finger 1's trails again, and the arrow key must
		// still switch.
		Run("touch move 1 1500 540", "wait 0.1", "key RightArrow", "wait 1.5");
		Assert.That(Find<DTA_Big_Bang>(), Is.Not.Null, "quits while a finger's trails are hidden");
	}

	[Test]
	public void EnergyTrailsLoadTheirImagesAndMirrorTheSizes() {
		Change("energy_trails_0", "Trail size", "4");
		Change("energy_trails_0", "Enable Logo", "false");
		Run("send AdminScreen play", "wait 0.2");
		DTA_Energy_Trails et = Find<DTA_Energy_Trails>();
		// The trail camera mirrors Trail size about 3.5: a size of 4 gives 3, and the default of 3
		// gives 4 in the settings test.
		Assert.That(et.cameraTrail.orthographicSize == 3 && et.cameraCustomElements.orthographicSize == 3.5f);
		Assert.That(Find<quavevio.admin.Root>().BG.targetImage.size.x, Is.EqualTo(1920));
		Assert.That(Find<quavevio.admin.Root>().Logo.gameObject.activeSelf, Is.False);
	}

	[Test]
	public void BigBangBurstsOrbitTheFingerAndImplodeAfterIt() {
		var settings = (DTS_Big_Bang) Ui.dictSettings["big_bang_1"];
		// The counts are set directly on the settings object rather than through Change, and the
		// burst is expected to create exactly these numbers of cubes.
		settings.particle_count.value = 5;
		settings.glow_particle_count.value = 2;
		Change("big_bang_1", "Enable Center Cube", "false");
		Run("send AdminScreen play", "wait 0.2", "key RightArrow", "wait 0.2");
		DTA_Big_Bang bb = Find<DTA_Big_Bang>();
		Assert.That(Time.timeScale, Is.EqualTo(2));
		Assert.That(bb.LogoSprite.targetImage.size.x == 256 && bb.bgSprite.targetImage.size.x == 1920);
		Run("touch down 1 960 540", "wait 0.5", "touch move 1 1060 540", "wait 1");
		SENBDLMainCube burst = bb.cachePrefabs.Values.Single().GetComponent<SENBDLMainCube>();
		Renderer[] cubes = burst.GetComponentsInChildren<Renderer>();
		Assert.That(cubes.Length == 5 && burst.GetComponentsInChildren<SENBDLGlowingOrbitingCube>().Length == 2 && !burst.centerCube.activeSelf);
		// Every cube's renderer sits 15 units from the burst centre, within 0.01.
		Assert.That(cubes.All(c => System.Math.Abs(Vector3.Distance(c.transform.position, burst.transform.position) - 15) < 0.01f));
		Run("touch up 1 1060 540", "wait 0.5");
		Assert.That(burst == null && bb.cachePrefabs.Count == 0);
		// 50 ms after LeftArrow, Big Bang is still there while the burst implodes. By 0.55 s
		// Energy Trails is back and the time scale is reset to 1.
		Run("touch down 2 960 540", "wait 0.2", "key LeftArrow", "wait 0.05");
		Assert.That(bb != null && Find<DTA_Energy_Trails>() == null, "the burst implodes first");
		Run("wait 0.5");
		Assert.That(Find<DTA_Energy_Trails>() != null && Time.timeScale == 1);
	}

	[Test]
	public void SettingsSavedForAnotherAnimationGiveFreshOnes() {
		// The Energy Trails key now holds Big Bang's settings object, and the player must fall
		// back to default Energy Trails settings.
		Ui.dictSettings["energy_trails_0"] = Ui.dictSettings["big_bang_1"];
		Run("send AdminScreen play", "wait 0.2");
		Assert.That(Find<DTA_Energy_Trails>().cameraTrail.orthographicSize, Is.EqualTo(4), "the default size 3, mirrored");
	}

	[Test]
	public void LineConnectJoinsTheFingersAndIsClearedAtOnce() {
		// This adds a third timeline instance. LeftArrow from the first instance reaches it, and
		// RightArrow from it returns to Energy Trails.
		Find<Timeline>().addNewAnimInstance(2);
		Run("send AdminScreen play", "wait 0.2", "touch down 9 100 100", "wait 0.1", "key LeftArrow", "wait 1.5");
		// Finger 9 has been down since before the switch. Here 270 pixels map to 2.5 units, so
		// finger 2 ends at (2.5, 2.5).
		Run("touch down 1 960 540", "touch down 2 1230 540", "wait 0.1", "touch move 2 1230 810", "wait 0.1");
		DTA_Line_Connect lc = Find<DTA_Line_Connect>();
		CollectionAssert.AreEqual(new[] { new Vector3(0, 0, 0), new Vector3(2.5f, 2.5f, 0) }, lc.lineControl.positions);
		Assert.That(lc.trailControl.GetComponentsInChildren<CTrail>().Length, Is.EqualTo(2));
		// Fingers 9 and 1 lift together, and only finger 1's point and trail may go.
		Run("touch up 9 100 100", "touch up 1 960 540", "wait 0.1");
		CollectionAssert.AreEqual(new[] { new Vector3(2.5f, 2.5f, 0) }, lc.lineControl.positions, "a finger held from before this animation lifts with another");
		Assert.That(lc.trailControl.GetComponentsInChildren<CTrail>().Length, Is.EqualTo(1));
		Run("key RightArrow", "wait 0.05");
		Assert.That(lc == null && Find<DTA_Energy_Trails>() != null);
	}
}
