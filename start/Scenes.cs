/*
 * Make creates every object. A root object starts inactive, and it is added to roots only when it
 * is meant to be active. A child gets its final active state at once, but it cannot wake while its
 * root is still inactive. Build clears roots, runs one builder and then activates the listed
 * roots. The helpers below each return a component that is already joined to the children and
 * fields it needs, so a builder only assigns the remaining cross-references.
 */
using System.Collections.Generic;
using quavevio;
using quavevio.admin;
using quavevio.animation.energy_trails.trial;
using quavevio.animations.big_bang;
using quavevio.animations.energy_trails;
using quavevio.animations.lineconnect;
using quavevio.lib;
using quavevio.os;
using quavevio.settings;
using quavevio.timeline;
using quavevio.ui.settings;
using quavevio.utils;
using TouchScript;
using TouchScript.InputSources;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes Splash, Admin and Trial, made in code the way Unity's scene files make them: the objects,
/// their components and the fields that join them. Templates that the code copies sit under an
/// inactive Prefabs object.
/// </summary>
public static class Scenes {
	/// <summary>
	/// This holds the roots waiting for activation in the scene being built. Build clears it first,
	/// so a build activates only its own roots.
	/// </summary>
	static List<GameObject> roots = new List<GameObject>();

	public static void Register() {
		// Host.LoadScene runs these after destroying the previous scene's root objects, except
		// those kept by DontDestroyOnLoad.
		Host.scenes["Splash"] = () => Build(BuildSplash);
		Host.scenes["Admin"] = () => Build(BuildAdmin);
		Host.scenes["Trial"] = () => Build(BuildTrial);
	}

	// The root objects wake up in order once the whole scene is made, as in a loaded scene.
	static void Build(System.Action build) {
		roots.Clear();
		build();
		// Roots are activated in the order Make created them. In Admin, for example, TouchManager
		// and TrailCollection wake before AdminScreen, and Root wakes before LicenseChecker.
		foreach (GameObject go in roots) go.SetActive(true);
	}

	/// <summary>
	/// A root made with active false is never listed, so it stays inactive for the whole scene.
	/// Prefabs works this way, and so does everything beneath it.
	/// </summary>
	static GameObject Make(string name, GameObject parent, bool active = true) {
		var go = new GameObject(name);
		if (parent == null) {
			go.SetActive(false);
			if (active) roots.Add(go);
		} else {
			// Passing false leaves the child's local position at zero, so it starts at its
			// parent's origin.
			go.transform.SetParent(parent.transform, false);
			go.SetActive(active);
		}
		return go;
	}

	static Text Label(string name, GameObject parent, string text) {
		Text label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Camera Cam(string name, GameObject parent) {
		GameObject go = Make(name, parent);
		// The camera sits 10 units back on z, so objects at its parent's z of 0 lie 10 units in
		// front of it.
		go.transform.localPosition = new Vector3(0, 0, -10);
		return go.AddComponent<Camera>();
	}

	static SpriteFromFile ImageFile(string name, GameObject parent) {
		GameObject go = Make(name, parent);
		SpriteFromFile file = go.AddComponent<SpriteFromFile>();
		// The SpriteFromFile is joined to an Image on its own object through targetImage.
		file.targetImage = go.AddComponent<Image>();
		return file;
	}

	static void BuildSplash() {
		GameObject go = Make("Splash", null);
		// In the stub MovieTexture, a duration of 3 means the movie counts as playing for 3
		// seconds after Play.
		go.AddComponent<RawImage>().texture = new MovieTexture { name = "intro", duration = 3 };
		go.AddComponent<AudioSource>();
		go.AddComponent<Splash>();
	}

	/// <summary>
	/// The object is returned so that Trial can hand its three input components to TestUI.
	/// </summary>
	static GameObject Touch() {
		GameObject go = Make("TouchManager", null);
		go.AddComponent<TouchManager>();
		go.AddComponent<MouseInput>();
		go.AddComponent<Win7TouchInput>();
		go.AddComponent<Win8TouchInput>();
		return go;
	}

	// 12 trail templates, each with a ball and a fading material.
	static TrailCollection Trails() {
		GameObject go = Make("TrailCollection", null);
		// All twelve body renderers share this material as sharedMaterial. A renderer's material
		// property makes its own copy on first use, so a change made through it affects only that
		// trail.
		var tint = new Material { name = "trail" };
		tint.SetColor("_TintColor", Color.white);
		for (int i = 1; i <= 12; i++) {
			CTrail trail = Make("Trail" + i, go).AddComponent<CTrail>();
			trail.durationDestroy = 1;
			trail.ball = Make("Ball", trail.gameObject);
			trail.ball.AddComponent<Renderer>();
			GameObject body = Make("Body", trail.gameObject);
			body.AddComponent<ParticleSystem>();
			Renderer r = body.AddComponent<Renderer>();
			r.sharedMaterial = tint;
			// Each trail's single mat entry pairs its body renderer with the color property to
			// change.
			trail.mat = new[] { new TrailMaterialData { renderer = r, colorID = "_TintColor" } };
		}
		return go.AddComponent<TrailCollection>();
	}

	/// <summary>
	/// Adds DTA_Line_Connect to go and gives it Line and TrailControl children. Both draw with the
	/// given camera. The trail control takes its trails from the shared collection and keeps them
	/// under its own transform.
	/// </summary>
	static DTA_Line_Connect LineConnect(GameObject go, Camera cam, TrailCollection trails) {
		DTA_Line_Connect lc = go.AddComponent<DTA_Line_Connect>();
		GameObject line = Make("Line", go);
		lc.lineControl = line.AddComponent<LineControl>();
		lc.lineControl.cam = cam;
		lc.lineControl.lr = line.AddComponent<LineRenderer>();
		lc.trailControl = Make("TrailControl", go).AddComponent<TrailControl>();
		lc.trailControl.cam = cam;
		lc.trailControl.trailCollection = trails;
		lc.trailControl.trail_holder = lc.trailControl.transform;
		return lc;
	}

	/// <summary>
	/// With active false the cube serves as a template; Trial passes true for cubes that should run
	/// at once.
	/// </summary>
	static GameObject GlowingCube(string name, GameObject parent, bool active) {
		GameObject go = Make(name, parent, active);
		go.AddComponent<Renderer>();
		go.AddComponent<Light>();
		go.AddComponent<SENBDLGlowingOrbitingCube>();
		return go;
	}

	/// <summary>
	/// The burst is made under prefabs, so it is a template. Its plain and glowing cube templates
	/// are inactive children, which SENBDLMainCube copies and activates in Start. The center cube
	/// is an active child.
	/// </summary>
	static GameObject Burst(GameObject prefabs) {
		GameObject go = Make("Burst", prefabs);
		SENBDLMainCube burst = go.AddComponent<SENBDLMainCube>();
		burst.centerCube = Make("CenterCube", go);
		burst.centerCube.AddComponent<Renderer>();
		burst.cubePrefab = Make("Cube", go, false);
		burst.cubePrefab.AddComponent<Renderer>();
		burst.glowingCubePrefab = GlowingCube("GlowingCube", go, false);
		return go;
	}

	/// <summary>
	/// The display name also becomes animation_name. The info object is an active child of parent
	/// and points at the animation template it describes.
	/// </summary>
	static T Info<T>(string name, string packageID, GameObject parent, DTAnimation animation) where T : DTAnimationInfo {
		T info = Make(name, parent).AddComponent<T>();
		info.animation_name = name;
		info.packageID = packageID;
		info.prefabAnimation = animation;
		return info;
	}

	/// <summary>
	/// Each row is an inactive template under prefabs. Row returns the base type, so every call
	/// site casts it back to the concrete row class.
	/// </summary>
	static DTS_UI Row<T>(string name, GameObject prefabs) where T : DTS_UI {
		return Make(name, prefabs, false).AddComponent<T>();
	}

	static void BuildAdmin() {
		// Prefabs is created first but never listed in roots, so every template under it stays
		// inactive in this scene.
		GameObject prefabs = Make("Prefabs", null, false);
		Touch();
		TrailCollection trails = Trails();

		// the admin screen
		GameObject admin = Make("AdminScreen", null);
		UI_Settings ui = admin.AddComponent<UI_Settings>();
		ui.settingsHolder = Make("SettingsHolder", admin);
		ui.settingsCacheHolder = Make("SettingsCache", admin, false);
		GameObject status = Make("Status", admin, false);
		ui.LoadingSymbol = status.AddComponent<StatusFullscreen>();
		// StatusFullscreen and its Text share the Status object, which starts inactive.
		ui.LoadingSymbol.text = status.AddComponent<Text>();

		var intRow = (DTS_UI_Int) Row<DTS_UI_Int>("IntRow", prefabs);
		intRow.textVariableName = Label("Name", intRow.gameObject, "");
		intRow.inputValue = Make("Value", intRow.gameObject).AddComponent<InputField>();

		var rangeRow = (DTS_UI_Int_Range) Row<DTS_UI_Int_Range>("IntRangeRow", prefabs);
		rangeRow.textVariableName = Label("Name", rangeRow.gameObject, "");
		rangeRow.slider = Make("Slider", rangeRow.gameObject).AddComponent<Slider>();

		var imagesRow = (DTS_UI_Image_List_Multiple_Values) Row<DTS_UI_Image_List_Multiple_Values>("ImageListRow", prefabs);
		imagesRow.textVariableName = Label("Name", imagesRow.gameObject, "");
		imagesRow.holderImages = Make("Images", imagesRow.gameObject);
		imagesRow.prefabImage = Make("Image", imagesRow.holderImages, false).AddComponent<DTS_UI_Image_List_Item>();
		imagesRow.prefabImage.image = imagesRow.prefabImage.gameObject.AddComponent<Image>();
		imagesRow.prefabImage.selectedMark = Make("Selected", imagesRow.prefabImage.gameObject, false);

		var videoRow = (DTS_UI_VideoFromFile) Row<DTS_UI_VideoFromFile>("VideoRow", prefabs);
		videoRow.textVariableName = Label("Name", videoRow.gameObject, "");
		videoRow.textFilePath = Make("Path", videoRow.gameObject).AddComponent<InputField>();
		videoRow.bgIcon = Make("Preview", videoRow.gameObject).AddComponent<VideoFromFile>();
		videoRow.bgIcon.targetImage = videoRow.bgIcon.gameObject.AddComponent<RawImage>();

		var boolRow = (DTS_UI_Bool) Row<DTS_UI_Bool>("BoolRow", prefabs);
		boolRow.textVariableName = Label("Name", boolRow.gameObject, "");
		boolRow.toggleValue = Make("Toggle", boolRow.gameObject).AddComponent<Toggle>();

		var floatRow = (DTS_UI_Float_Range) Row<DTS_UI_Float_Range>("FloatRangeRow", prefabs);
		floatRow.textVariableName = Label("Name", floatRow.gameObject, "");
		floatRow.slider = Make("Slider", floatRow.gameObject).AddComponent<Slider>();

		var imageRow = (DTS_UI_ImageFromFile) Row<DTS_UI_ImageFromFile>("ImageRow", prefabs);
		imageRow.textVariableName = Label("Name", imageRow.gameObject, "");
		imageRow.textFilePath = Make("Path", imageRow.gameObject).AddComponent<InputField>();
		imageRow.bgIcon = ImageFile("Preview", imageRow.gameObject);

		// These are the row templates. The row classes show which settings type they handle
		// through getItemType, which returns the type's name; DTS_UI_Bool, for example, gives
		// DTS_Bool.
		ui.settingsItems = new DTS_UI[] { intRow, rangeRow, imagesRow, videoRow, boolRow, floatRow, imageRow };
		var groupRow = (DTS_UI_Horizontal_Group) Row<DTS_UI_Horizontal_Group>("GroupRow", prefabs);
		groupRow.textVariableName = Label("Name", groupRow.gameObject, "");
		ui.prefabGroupHorizontal = groupRow;
		ui.uiAnimation = Make("TitleRow", prefabs, false).AddComponent<DTS_UI_Animation>();
		ui.uiAnimation.textInstanceName = Label("Name", ui.uiAnimation.gameObject, "");
		ui.uiAnimation.toggleExpand = Make("Expand", ui.uiAnimation.gameObject).AddComponent<Toggle>();

		UIAnimationList list = Make("AnimationList", admin).AddComponent<UIAnimationList>();
		// Unlike the other templates, AnimationItem is made active, but it sits under Prefabs and
		// so is still inactive in the hierarchy.
		list.prefabAnimationItem = Make("AnimationItem", prefabs).AddComponent<UIAnimationItem>();
		list.prefabAnimationItem.ui_text = Label("Name", list.prefabAnimationItem.gameObject, "");

		GameObject licenseField = Make("LicenseField", admin);
		InputField field = licenseField.AddComponent<InputField>();
		field.contentType = InputField.ContentType.Password;
		licenseField.AddComponent<LicensePassword>().text = field;

		// the animations
		DTA_Energy_Trails et = Make("EnergyTrails", prefabs, false).AddComponent<DTA_Energy_Trails>();
		et.trailCollection = trails;
		et.trail_holder = Make("TrailHolder", et.gameObject).transform;
		et.cameraTrail = Cam("CameraTrail", et.gameObject);
		et.cameraCustomElements = Cam("CameraElements", et.gameObject);
		// PoolBallManager is a root, so it is activated with the scene, while its ball template
		// stays under Prefabs with a single 2 by 2 texture.
		PoolBallManager poolBalls = Make("PoolBallManager", null).AddComponent<PoolBallManager>();
		poolBalls.prefabBall = Make("PoolBall", prefabs, false);
		poolBalls.prefabBall.AddComponent<Renderer>();
		poolBalls.prefabBall.AddComponent<SphereCollider>();
		poolBalls.prefabBall.AddComponent<PoolBall>().list_material_textures = new Texture[] { new Texture2D(2, 2) { name = "ball" } };

		DTA_Big_Bang bb = Make("BigBang", prefabs, false).AddComponent<DTA_Big_Bang>();
		bb.sceneCamera = Cam("Camera", bb.gameObject);
		bb.bgSprite = ImageFile("Background", bb.gameObject);
		bb.LogoSprite = ImageFile("Logo", bb.gameObject);
		// A copy of this burst finds its settings only when it is parented to an object that
		// carries DTA_Big_Bang, because SENBDLMainCube looks for that component on its parent.
		bb.bangPrefab = Burst(prefabs);

		GameObject lc = Make("LineConnect", prefabs, false);
		// The DTA_Line_Connect added here is read back with GetComponent for the info entry below.
		LineConnect(lc, Cam("Camera", lc), trails);

		GameObject rootGo = Make("Root", null);
		Root root = rootGo.AddComponent<Root>();
		root.version = "1.0";
		rootGo.AddComponent<Timeline>();
		rootGo.AddComponent<DT_SaveLoad_Common>();
		rootGo.AddComponent<ApplicationExit>();
		SwitchAdminPlayer switcher = rootGo.AddComponent<SwitchAdminPlayer>();
		switcher.adminScreen = admin;
		switcher.prefabPlayer = Make("Player", prefabs, false).AddComponent<Timeline_Player>();
		// Each info joins a display name and a package ID to its inactive animation template under
		// Prefabs.
		root.animations = new DTAnimationInfo[] {
			Info<DTA_Energy_Trails_Info>("Energy Trails", "energy_trails_", rootGo, et),
			Info<DTA_Big_Bang_Info>("Big Bang", "big_bang_", rootGo, bb),
			Info<DTA_Line_Connect_Info>("Line Connect", "line_connect_", rootGo, lc.GetComponent<DTA_Line_Connect>())
		};
		// With a null parent, these two image objects become active roots of the scene rather than
		// children of Root.
		root.BG = ImageFile("Background", null);
		root.Logo = ImageFile("Logo", null);

		Make("LicenseChecker", null).AddComponent<LicenseChecker>();
		Watermark watermark = Make("Watermark", null).AddComponent<Watermark>();
		watermark.watermarkDemo = Label("WatermarkDemo", watermark.gameObject, "DEMO").gameObject;
		watermark.watermarkPartner = Label("WatermarkPartner", watermark.gameObject, "PARTNER").gameObject;
		// The popup label is made active and then switched off, so it starts hidden while the demo
		// and partner labels stay visible.
		watermark.watermarkPopup = Label("WatermarkPopup", watermark.gameObject, "Unlicensed copy").gameObject.AddComponent<PopupWatermark>();
		watermark.watermarkPopup.gameObject.SetActive(false);
		// One root object carries both the Text and the FPS_Text that uses it.
		Make("FPS", null).AddComponent<Text>().gameObject.AddComponent<FPS_Text>();
	}

	static void BuildTrial() {
		GameObject prefabs = Make("Prefabs", null, false);
		// The mouse and Windows touch inputs on this object are handed to TestUI below, together
		// with a toggle for each.
		GameObject touch = Touch();
		Camera main = Cam("MainCamera", null);
		// The tag makes this the camera that Camera.main returns once its root is active.
		main.gameObject.tag = "MainCamera";
		TrailCollection trails = Trails();

		Make("ATouchTrail", null).AddComponent<ATouchTrail>().trailCollection = trails;

		TestUI test = Make("TestUI", null).AddComponent<TestUI>();
		test.trailCollection = trails;
		test.trailNo = Make("Toast", test.gameObject, false).AddComponent<Toast>();
		test.trailNo.text = test.trailNo.gameObject.AddComponent<Text>();
		test.textCurrentTrail = Label("CurrentTrail", test.gameObject, "");
		test.spriteBackgroud = Make("Background", test.gameObject).AddComponent<Image>();
		test.touchSettings = Make("TouchSettings", test.gameObject);
		test.mouseInput = touch.GetComponent<MouseInput>();
		test.win7TouchInput = touch.GetComponent<Win7TouchInput>();
		test.win8TouchInput = touch.GetComponent<Win8TouchInput>();
		test.toggleMouse = Make("ToggleMouse", test.touchSettings).AddComponent<Toggle>();
		test.toggleWin7 = Make("ToggleWin7", test.touchSettings).AddComponent<Toggle>();
		test.toggleWin8 = Make("ToggleWin8", test.touchSettings).AddComponent<Toggle>();

		TouchScriptTest touchTest = Make("TouchScriptTest", null).AddComponent<TouchScriptTest>();
		// The touch point and outer flex templates are active children of Prefabs, so they are
		// still inactive in the hierarchy.
		touchTest.Prefab = Make("TouchPoint", prefabs);
		touchTest.Prefab.AddComponent<Renderer>();
		touchTest.outerFlex = Make("OuterFlex", prefabs);
		touchTest.outerFlex.AddComponent<Renderer>();

		// Here the line-connect object is an active root in test mode that draws with the main
		// camera, not a template.
		LineConnect(Make("LineConnectTest", null), main, trails).isTestMode = true;

		// the glowing-cube demo
		Make("SceneController", null).AddComponent<SceneController>().mainCubePrefab = Burst(prefabs);
		// Like the burst template handed to SceneController, this MainCube has no DTA_Big_Bang
		// parent, so its Start spawns no cubes and its Update does nothing. Its Awake still
		// registers it in SENBDLGlobal.mainCube.
		Make("MainCube", null).AddComponent<SENBDLMainCube>().glowColor = new Color(1, 0.5f, 0);
		for (int i = 1; i <= 3; i++) {
			// This places three running glowing cubes at x 3, 6 and 9.
			GlowingCube("GlowingCube" + i, null, true).transform.position = new Vector3(3 * i, 0, 0);
		}
		Camera demo = Make("DemoCamera", null).AddComponent<Camera>();
		// This camera uses perspective and is not tagged MainCamera.
		demo.orthographic = false;
		demo.gameObject.AddComponent<SENBDLCameraAnimation>();
	}
}
