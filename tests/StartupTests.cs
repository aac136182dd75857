/*
 * Checks the start-up path and the supporting pieces around the player. The splash plays its movie
 * or is skipped into Admin, the licence checker covers the no-key and stored-key cases, and the
 * watermark, FPS text and licence field are tested in Admin. The Trial scene is used to test touch
 * prefabs, trails, the test UI, line points and the demo camera. Each test loads its own scene and
 * then drives it with the same Run command strings as the player tests.
 */
using System;
using System.Linq;
using NUnit.Framework;
using quavevio.admin;
using quavevio.animation.energy_trails.trial;
using quavevio.animations.energy_trails;
using TouchScript;
using UnityEngine;
using UnityEngine.UI;

public class StartupTests : Scene {
	[Test]
	public void SplashPlaysItsMovieThenLoadsAdmin() {
		Load("Splash");
		Run("wait 2.9");
		// At 2.9 s the movie is still playing and Admin has not loaded. By 3.1 s the splash has
		// been replaced.
		Assert.That(((MovieTexture) Find<Splash>().GetComponent<RawImage>().texture).isPlaying && Find<Root>() == null);
		Run("wait 0.2");
		Assert.That(Find<Splash>() == null && Find<Root>() != null);
		Assert.That(Time.captureFramerate, Is.EqualTo(0), "the splash's fixed step ends with it");
	}

	[Test]
	public void AClickOrAKeySkipsTheSplash([Values("mouse down 5 5", "key Space")] string skip) {
		Load("Splash");
		Run("wait 0.5", skip, "wait 0.1");
		Assert.That(Find<Root>(), Is.Not.Null);
	}

	[Test]
	public void WithoutAStoredKeyTheProgramRunsUnlicensed() {
		Load("Admin");
		Run("wait 0.5");
		LicenseChecker lc = Find<LicenseChecker>();
		// Without a saved key the checker stays idle: no key, neither licence level, and no fetch
		// in progress.
		Assert.That(lc.License_Key == null && !lc.isLienseFull() && !lc.isLicensePartner() && !lc.isLicenseFetching);
	}

	[Test]
	public void AStoredKeyFailsTheServerCheckAndStaysUnlicensed() {
		Load("Admin");
		LicenseChecker lc = Find<LicenseChecker>();
		lc.company_name = "Example Ltd";
		// The company name and the key are both saved before the restart, and after it the name
		// must still read back unchanged.
		lc.saveLicenseInformation();
		lc.saveLicenseKey("made-up-key-42");
		Restart();
		Run("wait 0.5");
		lc = Find<LicenseChecker>();
		Assert.That(lc.isError && lc.isLicenseFetched && lc.company_name == "Example Ltd" && !lc.isLienseFull());
		bool? deactivated = null;
		// The callback records its result, so null would mean it was never called within the 0.1 s
		// wait.
		lc.deactivateLicense(ok => deactivated = ok);
		Run("wait 0.1");
		Assert.That(deactivated, Is.False);
	}

	[Test]
	public void UnlicensedShowsTheDemoMarkAndThePopupEveryTenMinutes() {
		Load("Admin");
		// At 599 s only the demo mark is visible. The popup appears once ten minutes pass, checked
		// at about 600.1 s.
		Run("wait 599");
		Watermark watermark = Find<Watermark>();
		Assert.That(watermark.watermarkDemo.activeSelf && !watermark.watermarkPartner.activeSelf && !watermark.watermarkPopup.gameObject.activeSelf);
		Run("wait 1.1");
		Assert.That(watermark.watermarkPopup.gameObject.activeSelf);
	}

	[Test]
	public void FpsTextShowsTheFrameRateInItsColour() {
		Load("Admin");
		Run("wait 1");
		Text fps = Find<FPS_Text>().GetComponent<Text>();
		// The rate is shown with two decimals, and at 60 frames per second the text colour is
		// green.
		Assert.That(fps.text, Is.EqualTo("60.00 FPS"));
		Assert.That(fps.color, Is.EqualTo(Color.green));
	}

	[Test]
	public void ShowHideSwitchesTheLicenceFieldBetweenHiddenAndPlain() {
		Load("Admin");
		InputField field = Find<LicensePassword>().text;
		Run("wait 0.1", "set LicenseField secret");
		// The six-character input is dumped as six asterisks while masked. One showHide shows it
		// as plain text, and a second one restores the password content type.
		StringAssert.Contains("field \"******\"", Run("dump LicenseField"));
		Run("send LicenseField showHide");
		StringAssert.Contains("field \"secret\"", Run("dump LicenseField"));
		Run("send LicenseField showHide");
		Assert.That(field.contentType, Is.EqualTo(InputField.ContentType.Password));
	}

	[Test]
	public void TouchScriptTestSpawnsAPrefabThatFollowsAndAFlexThatStays() {
		Load("Trial");
		Run("wait 0.1", "touch down 1 960 540", "wait 0.1", "touch move 1 1230 540", "wait 0.1");
		TouchScriptTest test = Find<TouchScriptTest>();
		GameObject prefab = test.listPrefabs.Values.Single(), flex = test.listPrefabsOthers.Values.Single();
		// After a 270-pixel move the prefab is at x = 2.5, while the flex object stays at x = 0.
		// Lifting the finger destroys both.
		Assert.That(prefab.transform.position.x == 2.5f && flex.transform.position.x == 0);
		Run("touch up 1 1230 540", "wait 0.1");
		Assert.That(prefab == null && flex == null);
	}

	[Test]
	public void ATouchTrailSpawnsTheCurrentTrailThatFollowsAndFades() {
		Load("Trial");
		Run("wait 0.1", "key RightArrow", "wait 0.1", "touch down 1 960 540", "wait 0.1", "touch move 1 1230 540", "wait 0.1");
		CTrail trail = Find<ATouchTrail>().cachePrefabs.Values.Single();
		// RightArrow selects the first trail. After lifting, the trail fades and is destroyed
		// within 1.2 s.
		Assert.That(trail.name == "Trail1(Clone)" && trail.transform.position.x == 2.5f);
		Run("touch up 1 1230 540", "wait 1.2");
		Assert.That(trail == null);
	}

	[Test]
	public void TestUISwitchesTrailsAndInputSources() {
		Load("Trial");
		TestUI ui = Find<TestUI>();
		Run("wait 0.1", "key LeftArrow", "wait 0.1");
		// Stepping left from trail 1 wraps to trail 13, and stepping right wraps back to 1.
		Assert.That(ui.trailNo.text.text == "Current trail: 13" && ui.trailNo.gameObject.activeSelf, "0 wraps to the last trail");
		Run("key RightArrow", "wait 0.1");
		Assert.That(ui.trailNo.text.text, Is.EqualTo("Current trail: 1"));
		// The first toggle stops mouse input from making touches, and the second toggle brings it
		// back, giving one touch.
		Run("send TestUI onToggleChangedMouse", "mouse down 100 100", "wait 0.1");
		Assert.That(TouchManager.Instance.ActiveTouches, Is.Empty);
		Run("mouse up 100 100", "send TestUI onToggleChangedMouse", "mouse down 100 100", "wait 0.1");
		Assert.That(TouchManager.Instance.ActiveTouches.Count, Is.EqualTo(1));
	}

	[Test]
	public void LineConnectTestModeStartsWithThreePoints() {
		Load("Trial");
		Run("wait 0.1");
		Assert.That(Find<DTA_Line_Connect>().lineControl.positions.Count, Is.EqualTo(3));
	}

	[Test]
	public void TheDemoCameraOrbitsAndTheCubesGlowInTheInverseColour() {
		Load("Trial");
		Run("wait 1");
		Transform cam = Find<SENBDLCameraAnimation>().transform;
		Vector3 before = cam.position;
		Run("wait 1");
		// After a further second the camera is between 15 and 50 units from the origin and has
		// moved more than a unit.
		Assert.That(cam.position.magnitude > 15 && cam.position.magnitude < 50 && Vector3.Distance(before, cam.position) > 1);
		Color c = Find<SENBDLGlowingOrbitingCube>().GetComponent<Light>().color;
		// The light colour ratios are checked rather than the absolute channels: green is about
		// 0.55 of blue, and red is about 0.1 of blue.
		Assert.That(c.g / c.b, Is.EqualTo(0.55f).Within(0.01f));
		Assert.That(c.r / c.b, Is.EqualTo(0.1f).Within(0.01f));
	}
}
