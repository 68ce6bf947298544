// Front end scenes: the main menu (main, load, settings and language panels), the prologue title card, the credits; and the pause menu the story scene holds.
using System;
using UnityEngine;

public static partial class Scenes
{
	static partial void RegisterFrontEnd()
	{
		Host.RegisterScene(MainMenu, BuildMainMenu);
		Host.RegisterScene(PrologueTitleCard, () => TitleScene(PrologueTitleCard, "Next", Story));
		Host.RegisterScene(Credits, () => TitleScene("Credits", "Back", MainMenu));
		Host.RegisterScene(Boot, () => { Core(); Cam(); Obj("Boot").AddComponent<GoToScene>(); });
		Host.RegisterScene(Helpers, BuildHelpers);
	}

	public const string Boot = "Boot", Helpers = "FrontEndHelpers";

	static MeshFilter Quad(Transform parent, string name, params Vector3[] vertices)
	{
		var f = Obj(name, parent).AddComponent<MeshFilter>();
		f.sharedMesh = new Mesh { vertices = vertices, uv = new[] { new Vector2(0f, 0f), new Vector2(0.25f, 1f) } };
		return f;
	}

	// The iris the LevelLoadManager closes over a load: BertramIris/default is a ring (inner vertices near its centre), its own quad the last frame's after-image.
	static LoadSceneIris IrisPrefab()
	{
		var go = Host.CreatePrefab("LoadSceneIris");
		var iris = go.AddComponent<LoadSceneIris>();
		iris.camera = Obj("IrisCamera", go.transform).AddComponent<Camera>();
		iris.scaleCurve = Curve(0.5f, 1f);
		Quad(Obj("BertramIris", go.transform).transform, "default", new Vector3(10, 0, 0), new Vector3(0, 10, 0), new Vector3(500, 0, 0), new Vector3(0, 500, 0));
		go.AddComponent<MeshFilter>();
		go.AddComponent<LastSceneAfterImage>().loadCamera = iris.camera;
		return iris;
	}

	// The small visual helpers: a zoom camera, a scaled sign, a vignette, a progress bar, a mirrored sphere, a hideable HUD (H), a touch prompt; Reset asks to empty the save, JumpToStory jumps through the first slot, ZoomOut zooms the camera out.
	static void BuildHelpers()
	{
		Core();
		var cam = Cam();
		cam.orthographicSize = 3.6f;
		cam.gameObject.AddComponent<CameraZoomer>();
		var root = Obj("Helpers").transform;
		Obj("Sign", root).AddComponent<ScaleWithCamera>().scaleUpPercent = 0.5f;
		Obj("Vignette", root).AddComponent<VignetteScaling>();
		var bar = Obj("Bar", root).AddComponent<SpriteProgressBar>();
		bar.transform.localScale = new Vector3(2f, 2f, 1f);
		bar.barPivot = Obj("Pivot", bar.transform).transform;
		Quad(root, "Sphere", Vector3.zero, Vector3.one).gameObject.AddComponent<SphereMirror>();
		var hud = Obj("HUD", root);
		Obj("ToggleGUI", root).AddComponent<ToggleGUI>().gameObjects = new[] { hud };
		var prompt = Obj("Prompt", root);
		Obj("Ring", prompt.transform).AddComponent<SpriteRenderer>().sprite = Blank();
		prompt.AddComponent<TouchPromptCircle>();
		Button(root, "ResetSave", Obj("Resetter", root).AddComponent<SaveGameResetter>().CreateMessage);
		var jump = Obj("Jump", root).AddComponent<OnClickGoToScene>();
		jump.sceneName = Story;
		Button(root, "JumpToStory", jump.GoToScene);
		Button(root, "ZoomOut", () => cam.GetComponent<CameraZoomer>().SetTargetPoint(0.5f, 1f));
	}

	// A button whose click runs the calls in order.
	static GameObject Button(Transform parent, string name, params EventDelegate.Callback[] calls)
	{
		var b = Obj(name, parent).AddComponent<UIButton>();
		foreach (var c in calls) b.onClick.Add(new EventDelegate(c));
		return b.gameObject;
	}

	static UI2DSprite Check(Transform parent, string name, EventDelegate.Callback click)
	{
		var go = Button(parent, name, click);
		var s = go.AddComponent<UI2DSprite>();
		s.sprite2D = Blank();
		return s;
	}

	static Sprite Blank(int w = 4, int h = 4) { return Sprite.Create(new Texture2D(w, h), new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f)); }

	static AnimationCurve Curve(float end, float to) { return AnimationCurve.Linear(0f, 0f, end, to); }

	// The persistent save keepers, made once; scenes built again find them kept.
	static void Core()
	{
		if (SaveGameInfoHandler.instance == null)
		{
			var h = Obj("SaveGameInfoHandler").AddComponent<SaveGameInfoHandler>();
			h.levelOrder = new[] { PrologueTitleCard, Story, Chase, MeatTable };
		}
		if (SerialisationManager.instance == null) Obj("SerialisationManager").AddComponent<SerialisationManager>();
		Obj("LevelLoadManager").AddComponent<LevelLoadManager>().irisPrefab = IrisPrefab();
	}

	static Camera Cam(string name = "MainCamera")
	{
		var c = Obj(name).AddComponent<Camera>();
		c.orthographic = true;
		c.gameObject.tag = "MainCamera";
		return c;
	}

	static void BuildMainMenu()
	{
		Core();
		var cam = Cam();
		Obj("SocialSetup").AddComponent<SocialSetup>();
		var root = Obj("UI").transform;
		var menu = Obj("Menu", root).AddComponent<MainMenuController>();
		menu.cameraTransform = cam.transform;
		menu.cameraMoveCurve = Curve(0.5f, 2f);
		menu.panelFadeCurve = Curve(0.25f, 0f);
		menu.panelFadeCurve.AddKey(0f, 1f);
		var load = LoadPanel(menu.transform);
		var settings = SettingsPanel(menu.transform);
		var main = Obj("MainMenuPanel", menu.transform);
		main.AddComponent<UIPanel>();
		var mp = main.AddComponent<MainMenuPanel>();
		mp.loadMenuPanel = load;
		mp.newGameButton = Button(main.transform, "NewGame", mp.NewGameButtonPressed);
		mp.continueButton = Button(main.transform, "Continue", mp.ContinueButtonPressed).GetComponent<UIButton>();
		Button(main.transform, "Load", load.SetupForLoad, menu.OpenSaveGamePanel);
		Button(main.transform, "Settings", menu.OpenSettingsPanel);
		mp.quitbutton = Button(main.transform, "Quit", mp.QuitButtonPressed);
		menu.mainMenuPanel = main;
		menu.loadMenuPanel = load.gameObject;
		menu.settingsMenuPanel = settings.gameObject;
		LanguagePanel(root);
	}

	// The load/new game panel: Buttons/Slot0..2 (each with SceneName), Buttons/Back, Override/Yes and No.
	static LoadMenuPanel LoadPanel(Transform parent)
	{
		var go = Obj("LoadMenuPanel", parent);
		go.AddComponent<UIPanel>();
		var p = go.AddComponent<LoadMenuPanel>();
		p.buttons = Obj("Buttons", go.transform).AddComponent<UIWidget>();
		p.overrideDialogue = Obj("Override", go.transform).AddComponent<UIWidget>();
		EventDelegate.Callback[] slots = { p.Button1Pressed, p.Button2Pressed, p.Button3Pressed };
		p.saveGameButtons = new UIWidget[3];
		for (int i = 0; i < 3; i++)
		{
			var slot = Button(p.buttons.transform, "Slot" + i, slots[i]);
			p.saveGameButtons[i] = slot.AddComponent<UIWidget>();
			var name = Obj("SceneName", slot.transform);
			name.AddComponent<UILabel>();
			name.AddComponent<UILocalize>();
		}
		Button(p.buttons.transform, "Back", p.OnBackButtonPressed);
		Button(p.overrideDialogue.transform, "Yes", p.OnOverrideYes);
		Button(p.overrideDialogue.transform, "No", p.OnOverrideNo);
		return p;
	}

	static SettingsMenuController SettingsPanel(Transform parent)
	{
		var go = Obj("SettingsPanel", parent);
		go.SetActive(false);
		go.AddComponent<UIPanel>();
		var s = go.AddComponent<SettingsMenuController>();
		s.soundEffectsCheckbox = Check(go.transform, "SoundEffects", s.SoundEffectsButtonPressed);
		s.musicCheckbox = Check(go.transform, "Music", s.MusicButtonPressed);
		s.subtitlesCheckbox = Check(go.transform, "Subtitles", s.SubtitlesButtonPressed);
		s.versionNumberLabel = Obj("Version", go.transform).AddComponent<UILabel>();
		Button(go.transform, "Credits", s.CreditsButtonPressed);
		Button(go.transform, "Website", s.WebsiteButtonPressed);
		Button(go.transform, "Back", s.BackButtonPressed);
		return s;
	}

	// The language chooser: OpenButton shows Selection/Grid, which gets one button a language, named by its key (English, German).
	static LocalizationMenuPanel LanguagePanel(Transform parent)
	{
		var go = Obj("LocalizationPanel", parent);
		go.SetActive(false);
		var l = go.AddComponent<LocalizationMenuPanel>();
		l.selectionWidget = Obj("Selection", go.transform).AddComponent<UIPanel>();
		l.grid = Obj("Grid", l.selectionWidget.transform).AddComponent<UIGrid>();
		l.openButtonFlagSprite = Check(go.transform, "OpenButton", l.OnOpen);
		var prefab = Host.CreatePrefab("LanguageButton");
		var b = prefab.AddComponent<LocalizationSelectLanguageButton>();
		b.flagSprite = prefab.AddComponent<UI2DSprite>();
		prefab.AddComponent<NamedByLanguage>();
		prefab.AddComponent<UIButton>().onClick.Add(new EventDelegate(b, "OnClicked"));
		l.buttonPrefab = prefab;
		l.languages = new[] { Lang("English"), Lang("German") };
		go.SetActive(true);
		return l;
	}

	static LocalizationMenuPanel.Language Lang(string key) { return new LocalizationMenuPanel.Language { localisationKey = key, flag = Blank() }; }

	// A title card: a localised title and one button that goes on to the next scene in the current slot.
	static void TitleScene(string title, string button, string next)
	{
		Core();
		Cam();
		var root = Obj("UI").transform;
		var label = Obj("Title", root);
		label.AddComponent<UILabel>();
		label.AddComponent<UILocalize>().key = title;
		Button(root, button, () => LevelLoadManager.LoadLevel(next, false));
	}

	/// The pause menu of a playing scene: PauseMenu/PauseButton opens PauseMenu/Pause (Resume, Settings, Load, Quit); settings, load and language panels come from prefabs.
	public static GameObject BuildPauseMenu()
	{
		var go = Obj("PauseMenu");
		go.tag = "PauseMenu";
		var p = go.AddComponent<PauseMenuController>();
		p.cameraTransform = Obj("PauseCamera", go.transform).transform;
		p.hintCamera = Obj("HintCamera", go.transform).AddComponent<Camera>();
		p.cameraMoveCurve = Curve(0.5f, 2f);
		p.panelFadeCurve = Curve(0.25f, 0f);
		p.panelFadeCurve.AddKey(0f, 1f);
		p.pauseButton = Button(go.transform, "PauseButton", p.Open);
		p.pauseWidget = Obj("Pause", go.transform);
		p.pauseWidget.AddComponent<UIPanel>();
		Button(p.pauseWidget.transform, "Resume", p.Close);
		Button(p.pauseWidget.transform, "Settings", p.SettingsButtonPressed);
		Button(p.pauseWidget.transform, "Load", p.PauseButtonPressed);
		Button(p.pauseWidget.transform, "Quit", p.Quit);
		p.pauseWidget.SetActive(false);
		p.dialogue = Obj("Dialogue", go.transform);
		p.inventory = Obj("Inventory", go.transform);
		p.loadGamePanelPrefab = Prefab("LoadMenuPanel", t => LoadPanel(t));
		p.settingsPanelPrefab = Prefab("SettingsPanel", t => SettingsPanel(t).gameObject.SetActive(true));
		p.localizationPanelPrefab = Prefab("LocalizationPanel", t => LanguagePanel(t));
		p.cityscapePrefab = Host.CreatePrefab("Cityscape");
		return go;
	}

	// A prefab holding what build makes under it, its only child.
	static GameObject Prefab(string name, Action<Transform> build)
	{
		var holder = Host.CreatePrefab(name + "Holder");
		build(holder.transform);
		return holder.transform.GetChild(0).gameObject;
	}
}

// The engine's part: names a language button after its language once it is shown, so `click .../Grid/German` reaches it.
public class NamedByLanguage : MonoBehaviour
{
	void OnEnable() { var b = GetComponent<LocalizationSelectLanguageButton>(); if (b != null && b.localizationKey != null) name = b.localizationKey; }
}
