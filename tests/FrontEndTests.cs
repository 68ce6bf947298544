/*
 * Drives the front end through the example's scenes. Each test resets the host, clears
 * preferences, registers the scenes, starts the main menu and calls AchievementManager.Deserialise
 * by reflection. Tests click UI paths built from the three panel prefixes, press keys, set touches
 * and screen size, and advance time. They check the loaded level name, PlayerPrefs keys,
 * SerialisationManager and SaveGameInfoHandler state, UI labels and log lines. NewGameInSlot
 * clicks New Game, waits a second for the load panel, picks a slot and waits two seconds, so the
 * scene has changed by the time it returns.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Main menu, save slots, saving, settings, language, pause menu, scene changes, achievements; driven in the example's scenes.
public class FrontEndTests
{
	/// <summary>
	/// Path prefixes for the main, load and settings panels; button names are appended to them.
	/// </summary>
	const string Main = "UI/Menu/MainMenuPanel/", Load = "UI/Menu/LoadMenuPanel/", Set = "UI/Menu/SettingsPanel/";

	public FrontEndTests()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		Scenes.RegisterAll();
		Start(Scenes.MainMenu);
		Ach("Deserialise");
	}

	/// <summary>
	/// Loads the scene at once and steps once, replacing whatever scene the test was in.
	/// </summary>
	static void Start(string scene) { Host.LoadSceneNow(scene); Host.Step(); }
	static void Run(params string[] lines) { foreach (var l in lines) Commands.Run(l); }
	static bool Logged(string s) { return Host.log.Any(l => l.Contains(s)); }
	/// <summary>
	/// Uses activeInHierarchy, so an object under a hidden parent counts as inactive.
	/// </summary>
	static bool Active(string path) { return Commands.Find(path).activeInHierarchy; }
	// AchievementManager is internal to the game, so the tests reach it by name.
	static object Ach(string method, params object[] args) { return typeof(CounterManager).Assembly.GetType("AchievementManager").GetMethod(method).Invoke(null, args); }
	/// <summary>
	/// Ach invokes static methods only (its target is null); IsUnlocked's boxed result is unboxed
	/// here.
	/// </summary>
	static bool Unlocked(string id) { return (bool)Ach("IsUnlocked", id); }
	static void NewGameInSlot(int i) { Run("click " + Main + "NewGame", "seconds 1", "click " + Load + "Buttons/Slot" + i, "seconds 2"); }

	[Fact]
	public void NewGameStartsInChosenSlotAndAsksBeforeOverwriting()
	{
		NewGameInSlot(1);
		// Slot 1 becomes the save key UnusedSaveGame1 and the title card loads.
		Assert.Equal(Scenes.PrologueTitleCard, Application.loadedLevelName);
		Assert.Equal("UnusedSaveGame1", PlayerPrefs.GetString("currentSaveGame"));
		Start(Scenes.MainMenu);
		NewGameInSlot(1);
		// Picking a slot that already holds a save opens Override and stays in the menu until Yes
		// is clicked.
		Assert.True(Active(Load + "Override"));
		Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
		Run("click " + Load + "Override/Yes", "seconds 1");
		Assert.Equal(Scenes.PrologueTitleCard, Application.loadedLevelName);
	}

	[Fact]
	public void ContinueLoadsLastLevelAndEscapeQuits()
	{
		NewGameInSlot(2);
		// Next leaves the title card for the story scene, which then counts as the slot's last
		// level.
		Run("click UI/Next", "seconds 1");
		Start(Scenes.MainMenu);
		Run("click " + Main + "Continue", "seconds 1");
		Assert.Equal(Scenes.Story, Application.loadedLevelName);
		Assert.Equal("UnusedSaveGame2", SerialisationManager.instance.currentSaveGameKey);
		Start(Scenes.MainMenu);
		// Escape on the main menu logs Application.Quit instead of closing the host.
		Run("key Escape");
		Assert.True(Logged("Application.Quit"));
	}

	[Fact]
	public void LoadPanelShowsSlotsAndLoadsLastLevel()
	{
		NewGameInSlot(0);
		Run("click UI/Next", "seconds 1");
		Start(Scenes.MainMenu);
		Run("click " + Main + "Load", "seconds 1");
		// A used slot shows the name of its last scene and an untouched one shows "Empty slot".
		Assert.Equal("The shop", Commands.Find(Load + "Buttons/Slot0/SceneName").GetComponent<UILabel>().text);
		Assert.Equal("Empty slot", Commands.Find(Load + "Buttons/Slot1/SceneName").GetComponent<UILabel>().text);
		Run("click " + Load + "Buttons/Slot0", "seconds 1");
		Assert.Equal(Scenes.Story, Application.loadedLevelName);
	}

	[Fact]
	public void SlotClickDuringALoadChangesNoSave()
	{
		// Slot1 is clicked right after Slot0 with no time between, while slot 0 is loading.
		Run("click " + Main + "NewGame", "seconds 1", "click " + Load + "Buttons/Slot0", "click " + Load + "Buttons/Slot1", "seconds 1");
		Assert.Equal("UnusedSaveGame0", PlayerPrefs.GetString("currentSaveGame"));
		// Only slot 0 became current; slot 1's progress stays negative, which is how an empty slot
		// reads.
		Assert.True(SaveGameInfoHandler.instance.saveGameInfos[1].progress < 0f);
	}

	[Fact]
	public void SaveRoundTripKeepsAchievements()
	{
		NewGameInSlot(0);
		string unused;
		SerialisationManager.instance.GetSaveString("Hint", out unused); // a scene object asks for its data, so the manager may save
		Ach("UnlockAchievement", "achievement01");
		SerialisationManager.instance.UpdateSaveData();
		SerialisationManager.instance.SaveFile();
		// The slot's saved string holds the achievement id.
		Assert.Contains("achievement01", PlayerPrefs.GetString("UnusedSaveGame0"));
		// Starting a new game in slot 1 and then loading slot 0 brings back the unlock and makes
		// slot 0 current again.
		SaveGameInfoHandler.instance.ResetAndLoadNewGame(1);
		Run("seconds 2");
		SaveGameInfoHandler.instance.LoadGame("UnusedSaveGame0");
		Run("seconds 2");
		Assert.True(Unlocked("achievement01"));
		Assert.Equal("UnusedSaveGame0", PlayerPrefs.GetString("currentSaveGame"));
	}

	[Fact]
	public void SettingsTogglesAreKeptAndButtonsAct()
	{
		Run("click " + Main + "Settings", "seconds 1", "click " + Set + "Music", "click " + Set + "Subtitles", "click " + Set + "Website");
		// Each GetInt default is the opposite of the expected value, so a missing key fails the
		// check: music off is 0, subtitles on is 1.
		Assert.Equal(0, PlayerPrefs.GetInt("MusicEnabled", 1));
		Assert.Equal(1, PlayerPrefs.GetInt("SubtitlesEnabled", 0));
		Assert.Equal("Version " + CurrentVersionNumber.version, Commands.Find(Set + "Version").GetComponent<UILabel>().text);
		// The website button logs its OpenURL call.
		Assert.True(Logged("OpenURL: www.adventure-game.example"));
		Run("click " + Set + "Credits", "seconds 1");
		Assert.Equal(Scenes.Credits, Application.loadedLevelName);
	}

	[Fact]
	public void ChoosingLanguageRelabelsAndIsKept()
	{
		// Picking German updates Localization and the Language pref at once; the title card then
		// shows the German title.
		Run("click UI/LocalizationPanel/OpenButton", "click UI/LocalizationPanel/Selection/Grid/German");
		Assert.Equal("German", Localization.instance.currentLanguage);
		Assert.Equal("German", PlayerPrefs.GetString("Language"));
		Start(Scenes.PrologueTitleCard);
		Assert.True(Logged("[label] Title: Prolog"));
	}

	[Fact]
	public void PauseMenuPausesResumesOpensPanelsAndQuits()
	{
		Start(Scenes.Story);
		var p = Object.FindObjectOfType<PauseMenuController>();
		// The pause menu is advanced by frames, since game time stands still while timeScale is 0.
		Run("key Escape", "frames 60");
		Assert.True(p.opened);
		Assert.Equal(0f, Time.timeScale);
		Run("click PauseMenu/Pause/Load", "frames 60");
		Assert.True(Active("PauseMenu/LoadMenuPanel(Clone)"));
		// Back closes the cloned load panel and shows the pause panel again.
		Run("click PauseMenu/LoadMenuPanel(Clone)/Buttons/Back", "frames 60");
		Assert.True(Active("PauseMenu/Pause"));
		Assert.False(Active("PauseMenu/LoadMenuPanel(Clone)"));
		Run("click PauseMenu/Pause/Resume", "frames 60");
		Assert.False(p.opened);
		Assert.Equal(1f, Time.timeScale);
		// The pause button reopens the menu, and Quit returns to the main menu.
		Run("click PauseMenu/PauseButton", "frames 60", "click PauseMenu/Pause/Quit", "frames 120");
		Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
	}

	[Fact]
	public void StatAchievementUnlocksAtItsTargetAndSyncs()
	{
		var counters = new GameObject("Counters").AddComponent<CounterManager>();
		// Five uses leave achievement08 locked and the sixth unlocks it, so its target is six.
		for (int i = 0; i < 5; i++) counters.IncrementCounter("Tea Machines Used");
		Assert.False(Unlocked("achievement08"));
		counters.IncrementCounter("Tea Machines Used");
		Assert.True(Unlocked("achievement08"));
	}

	[Fact]
	public void LoadingMissingSaveKeyLogsAndStays()
	{
		// An unknown key logs a message and leaves the main menu loaded after a step.
		SaveGameInfoHandler.instance.LoadGame("NoSuchSave");
		Host.Step();
		Assert.True(Logged("No save game named NoSuchSave"));
		Assert.Equal(Scenes.MainMenu, Application.loadedLevelName);
	}

	/// <summary>
	/// Checks scene roots by name, skipping null entries, so it sees objects that outlive a scene
	/// change.
	/// </summary>
	static bool Exists(string root) { return Host.Roots().Any(r => r != null && r.name == root); }

	[Fact]
	public void SceneChangeRunsIrisKeepsAfterImageAndBootGoesToPrologue()
	{
		Start(Scenes.Boot);
		// Boot moves on to the title card after one extra step.
		Host.Step();
		Assert.Equal(Scenes.PrologueTitleCard, Application.loadedLevelName);
		Run("click UI/Next", "frames 2");
		// Clicking Next spawns the iris with a LastSceneAfterImage, while the level has not
		// changed yet.
		Assert.NotNull(Commands.Find("LoadSceneIris(Clone)").GetComponent<LastSceneAfterImage>());
		Assert.Equal(Scenes.PrologueTitleCard, Application.loadedLevelName);
		Run("seconds 0.6");
		Assert.Equal(Scenes.Story, Application.loadedLevelName);
		// After 0.6 s the story scene is loaded and the iris is still there; a second later it is
		// gone.
		Assert.True(Exists("LoadSceneIris(Clone)"));
		Run("seconds 1");
		Assert.False(Exists("LoadSceneIris(Clone)"));
	}

	[Fact]
	public void SaveGameResetterEmptiesTheCurrentSlot()
	{
		NewGameInSlot(0);
		Assert.True(SaveGameInfoHandler.instance.hasCurrentSaveGame);
		Start(Scenes.Helpers);
		Run("click Helpers/ResetSave", "frames 2");
		// The resetter empties slot 0, the one in use, which leaves no current save.
		Assert.True(SaveGameInfoHandler.instance.saveGameInfos[0].progress < 0f);
		Assert.False(SaveGameInfoHandler.instance.hasCurrentSaveGame);
	}

	[Fact]
	public void VisualHelpersScaleToggleAndFill()
	{
		Start(Scenes.Helpers);
		var bar = Commands.Find("Helpers/Bar").GetComponent<SpriteProgressBar>();
		bar.SetProgress(0.25f);
		// The bar pivot's x scale equals the progress given.
		Assert.Equal(0.25f, bar.barPivot.localScale.x, 3);
		Camera.main.orthographicSize = 5.4f;
		Screen.width = 1024; Screen.height = 768;
		Run("frames 1");
		// The size is changed back without running a frame, so the checked scales come from the
		// frame at 1024 × 768.
		Screen.width = 1280; Screen.height = 720;
		Assert.Equal(1.25f, Commands.Find("Helpers/Sign").transform.localScale.x, 3);
		Assert.Equal(0.75f, Commands.Find("Helpers/Vignette").transform.localScale.x, 3);
		// H hides the HUD and a second press shows it.
		Run("key H", "frames 2");
		Assert.False(Active("Helpers/HUD"));
		Run("key H");
		Assert.True(Active("Helpers/HUD"));
	}

	[Fact]
	public void VignetteGoesBackToItsScaleWhenTheWindowWidens()
	{
		Start(Scenes.Helpers);
		Screen.width = 1024; Screen.height = 768;
		Run("frames 1");
		// Widening to 1920 × 720 and running a frame must undo the narrow frame's vignette scale,
		// leaving 1.
		Screen.width = 1920; Screen.height = 720;
		Run("frames 1");
		Screen.width = 1280;
		Assert.Equal(1f, Commands.Find("Helpers/Vignette").transform.localScale.x, 3);
	}

	[Fact]
	public void FourFingersHeldToggleTheHudOnce()
	{
		Start(Scenes.Helpers);
		var down = new Touch { phase = TouchPhase.Stationary };
		// Three held touches plus one that began mark the start of the gesture.
		Host.SetTouches(down, down, down, new Touch { phase = TouchPhase.Began });
		Run("frames 1");
		Host.SetTouches(down, down, down, down);
		// Holding all four for five frames toggles the HUD only once, so it is hidden and a single
		// H press shows it again.
		Run("frames 5");
		Host.SetTouches();
		Assert.False(Active("Helpers/HUD"));
		Run("key H");
		Assert.True(Active("Helpers/HUD"));
	}

	[Fact]
	public void MenuCameraRunsItsWholeCurveOutAndBack()
	{
		Run("click " + Main + "Settings", "seconds 1");
		// The camera ends at y 2 after opening Settings and back at 0 after Back, so each curve
		// runs to its end within a second.
		Assert.Equal(2f, Camera.main.transform.localPosition.y, 3);
		Run("click " + Set + "Back", "seconds 1");
		Assert.Equal(0f, Camera.main.transform.localPosition.y, 3);
	}
}
