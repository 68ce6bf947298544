/*
 * Exercises the story scene's inventory, inspect, hint, highlight and dead-head UI. Each test
 * resets the host, sets the platform to Linux player and the screen height to 720, clears
 * preferences, registers the scenes, and loads and steps the story scene. Tests that need free
 * input call Free first. Commands.Run drives drags, clicks, taps and keys, and the checks read UI
 * objects found by path together with log lines. Rings gathers the interaction highlight
 * renderers, disabled ones included, so tests can count which are enabled and read their alpha.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InventoryTests
{
	/// <summary>
	/// Used both for the first load and for the reload after saving.
	/// </summary>
	const string Scene = Scenes.Story;

	public InventoryTests()
	{
		Host.Reset();
		Application.platform = RuntimePlatform.LinuxPlayer;
		// Set before the scene loads. Raising the height to 1440 halves the inventory's scale, so
		// 720 is the height at which it keeps full size.
		Screen.height = 720;
		PlayerPrefs.DeleteAll();
		Scenes.RegisterAll();
		Host.LoadSceneNow(Scene);
		Host.Step();
	}

	static void Run(params string[] lines) { foreach (var l in lines) Commands.Run(l); }
	static T Get<T>(string path) where T : Component { return Commands.Find(path).GetComponent<T>(); }
	/// <summary>
	/// The true argument includes disabled renderers; the parent-name filter leaves out the walk
	/// marker, whose parent is Ring(Clone).
	/// </summary>
	static SpriteRenderer[] Rings() { return Commands.Find("Highlights").GetComponentsInChildren<SpriteRenderer>(true).Where(r => r.transform.parent.name.EndsWith("Highlight")).ToArray(); }
	// Plays the story to where input is free (it waits there for show-all).
	static void Free() { Run("seconds 17"); }

	[Fact]
	public void DragOnTabOpensAndClosesAndSelectsItems()
	{
		var gui = InventoryGUI.instance;
		// Dragging the tab 3 units right opens the panel, whose grid then holds 4 slots.
		Run("drag UIRoot/Inventory/Content/Slider/Tab 3 0", "seconds 0.5");
		Assert.True(gui.Opened);
		Assert.Equal(4, Commands.Find("UIRoot/Inventory/Content/Slider/Grid").transform.childCount);
		// Clicking the first Slot(Clone) found selects Key, and a second click deselects it.
		Run("click UIRoot/Inventory/Content/Slider/Grid/Slot(Clone)");
		Assert.True(InventoryManager.instance.IsItemSelected("Key"));
		Run("click UIRoot/Inventory/Content/Slider/Grid/Slot(Clone)");
		Assert.False(InventoryManager.instance.IsItemSelected("Key"));
		Run("drag UIRoot/Inventory/Content/Slider/Tab -3 0", "seconds 0.5");
		Assert.False(gui.Opened);
		// The content stays hidden while the token is held and shows again once that token is
		// removed.
		var token = gui.AddHideCounter();
		Assert.False(Commands.Find("UIRoot/Inventory/Content").activeSelf);
		gui.RemoveHideCounter(token);
		Assert.True(Commands.Find("UIRoot/Inventory/Content").activeSelf);
	}

	[Fact]
	public void DesktopRootShrinksOnATallScreen()
	{
		Screen.height = 1440;
		Run("frames 1");
		Assert.Equal(0.5f, Commands.Find("UIRoot/Inventory").transform.localScale.x, 3);
		// The halved scale goes with a relative y offset of -0.25.
		Assert.Equal(-0.25f, Get<UIAnchor>("UIRoot/Inventory").relativeOffset.y, 3);
	}

	[Fact]
	public void InspectShowsItemAndPopupStepsThroughSlides()
	{
		Run("drag UIRoot/Inventory/Content/Slider/Tab 3 0", "seconds 0.5", "click UIRoot/Inventory/Content/Slider/Grid/Slot(Clone)");
		// Clicking a slot fills the inspect panel with Key's sprite and description.
		Assert.Equal("Key", Get<InventoryInspectGUI>("UIRoot/Inspect").uiSprite.sprite2D.name);
		Assert.Equal("A small brass key.", Get<InventoryInspectGUI>("UIRoot/Inspect").descriptionLabel.text);
		Run("click UIRoot/InspectButton");
		Assert.Contains("audio: InspectOpenSound", Host.log);
		// Two clicks step through two slides with a sound each and leave Slide2 showing; a third
		// click closes the popup.
		Run("click UIRoot/InspectPopup", "click UIRoot/InspectPopup");
		Assert.Equal(2, Host.log.Count(l => l == "audio: InspectSlideSound"));
		Assert.True(Commands.Find("UIRoot/InspectPopup/Slide2").activeSelf);
		Run("click UIRoot/InspectPopup");
		Assert.False(Commands.Find("UIRoot/InspectPopup").activeSelf);
	}

	[Fact]
	public void HintFadesInAndOut()
	{
		// Turning the hint on fades its widget to alpha 1 within 0.5 s and hides the inventory
		// content.
		Run("click UIRoot/HintOnButton", "seconds 0.5");
		var widget = Commands.Find("UIRoot/HintWidget(Clone)").GetComponent<UIWidget>();
		Assert.Equal(1f, widget.alpha, 2);
		Assert.False(Commands.Find("UIRoot/Inventory/Content").activeSelf);
		// Turning it off fades it to 0 and shows the content again.
		Run("click UIRoot/HintOffButton", "seconds 0.5");
		Assert.Equal(0f, widget.alpha, 2);
		Assert.True(Commands.Find("UIRoot/Inventory/Content").activeSelf);
	}

	[Fact]
	public void HintFadesOutOverTheOutCurvesLength()
	{
		var hint = Commands.Find("Hint").GetComponent<Hint>();
		// A linear fade from 1 at 0 s to 0 at 0.6 s runs longer than 0.5 s; the one-second wait
		// covers the whole curve, and alpha must reach 0.
		hint.fadeCurveOut = AnimationCurve.Linear(0f, 1f, 0.6f, 0f);
		Run("click UIRoot/HintOnButton", "seconds 0.5", "click UIRoot/HintOffButton", "seconds 1");
		Assert.Equal(0f, Commands.Find("UIRoot/HintWidget(Clone)").GetComponent<UIWidget>().alpha, 2);
	}

	[Fact]
	public void ActiveHintComesBackAfterSaveAndLoad()
	{
		Run("click UIRoot/HintOnButton", "seconds 0.5");
		// The hint is saved while on, and after the reload it must be active with full alpha.
		SerialisationManager.instance.UpdateSaveData();
		SerialisationManager.instance.SaveFile();
		Run("scene " + Scene, "seconds 0.5");
		Assert.True(Commands.Find("Hint").GetComponent<Hint>().Activated);
		Assert.Equal(1f, Commands.Find("UIRoot/HintWidget(Clone)").GetComponent<UIWidget>().alpha, 2);
	}

	[Fact]
	public void HighlightsShowOnTapShowAllAndHideAll()
	{
		Free();
		// The scene has four interactions with rings.
		Assert.Equal(4, Rings().Length);
		bool fired = false;
		HighlightManager.instance.onAllHighlightsShown += () => fired = true;
		// Tapping at (3, 2) plays the tap sound and lights only the door's ring.
		Run("tap 3 2", "frames 2");
		Assert.Contains("audio: tap", Host.log);
		Assert.True(Rings().Single(r => r.transform.parent.name == "DoorHighlight").enabled);
		Run("seconds 0.5", "click UIRoot/ShowAllButton", "frames 1");
		// One frame after Show All only one ring is lit, so the others come on over time.
		Assert.Equal(1, Rings().Count(r => r.enabled));
		Run("seconds 0.5");
		Assert.True(fired);
		// Half a second later all are lit above 0.9 alpha and onAllHighlightsShown has fired; Hide
		// All turns them off.
		Assert.True(Rings().All(r => r.enabled && r.color.a > 0.9f));
		Run("click UIRoot/HideAllButton", "seconds 0.5");
		Assert.True(Rings().All(r => !r.enabled));
	}

	[Fact]
	public void WalkMarkerAndHKey()
	{
		Free();
		Run("tap 0 -1", "frames 1");
		// Awake makes one walk marker for the scene, whatever the number of interactions.
		Assert.Single(Commands.Find("Highlights").GetComponentsInChildren<SpriteRenderer>(true), r => r.transform.parent.name == "Ring(Clone)");
		// The enabled marker sits where the tap landed, y -1.
		var marker = Commands.Find("Highlights").GetComponentsInChildren<SpriteRenderer>().Single(r => r.transform.parent.name == "Ring(Clone)" && r.enabled);
		Assert.Equal(-1f, marker.transform.position.y, 2);
		// While H is toggled, Show All lights nothing; after a second press it lights every ring.
		Run("seconds 0.5", "key H", "click UIRoot/ShowAllButton", "seconds 0.5");
		Assert.True(Rings().All(r => !r.enabled));
		Run("key H", "click UIRoot/ShowAllButton", "seconds 0.5");
		Assert.True(Rings().All(r => r.enabled));
	}

	[Fact]
	public void HeldMouseOverARinglessInteractionDuringShowAllThrowsNothing()
	{
		// Added after the manager woke, and drawing its own highlights, it gets no ring.
		var own = new GameObject("OwnHighlights");
		own.transform.position = new Vector3(-6f, 2f, 0f);
		own.AddComponent<BoxCollider2D>();
		// hideModularHighlight set to true means it gets no ring.
		own.AddComponent<Interaction>().hideModularHighlight = true;
		Free();
		Run("click UIRoot/ShowAllButton", "seconds 3");
		// The mouse is held over it for three frames during Show All, and no
		// NullReferenceException may be logged.
		Host.SetMouse(Camera.main.WorldToScreenPoint(new Vector3(-6f, 2f, 0f)), true);
		Run("frames 3");
		Host.SetMouse(Vector3.zero, false);
		Assert.DoesNotContain(Host.log, l => l.Contains("NullReferenceException"));
	}

	[Fact]
	public void ShowAllDoesNothingWhileADisableTokenIsHeld()
	{
		// While the token is held, Show All lights nothing and highlighted stays false; after the
		// token is removed it works.
		var token = HighlightManager.instance.AddDisableToken();
		Run("click UIRoot/ShowAllButton", "seconds 0.5");
		Assert.True(Rings().All(r => !r.enabled));
		Assert.False(HighlightManager.instance.highlighted);
		HighlightManager.instance.RemoveDisableToken(token);
		Run("click UIRoot/ShowAllButton", "seconds 0.5");
		Assert.True(Rings().All(r => r.enabled));
	}

	[Fact]
	public void DeadHeadPartsMountAndSolve()
	{
		var panel = InventoryGUIDeadHeadPanel.instance;
		Free();
		// Dropping the eye at (0, -3) mounts it on MountMiddle with take and put sounds, and logs
		// its line. That mount can no longer be claimed while MountLeft still can.
		Run("drag DeadHeadPanel/Eye 0 -3", "frames 2");
		Assert.Contains("audio: TakeSound", Host.log);
		Assert.Contains("audio: PutSound", Host.log);
		Assert.Equal("MountMiddle", Get<DeadHeadPart>("DeadHeadPanel/Eye").MountedTo);
		Assert.False(panel.CanClaimMountPoint("MountMiddle"));
		Assert.True(panel.CanClaimMountPoint("MountLeft"));
		Assert.Contains(Host.log, l => l.Contains("The eye"));
		Assert.False(panel.Solved);
		// After 2 s, dragging the jaw to (-2, -3) completes the head.
		Run("seconds 2", "drag DeadHeadPanel/Jaw -2 -3", "frames 2");
		Assert.True(panel.Solved);
	}

	[Fact]
	public void DropOnATakenMountLeavesThePartLoose()
	{
		var eye = Get<DeadHeadPart>("DeadHeadPanel/Eye");
		// The eye dropped at (2, -3) stays where it landed, reports draggedName as its mount and
		// plays no put sound.
		Run("drag DeadHeadPanel/Eye 2 -3", "frames 2");
		Assert.Equal(DeadHeadPart.draggedName, eye.MountedTo);
		Assert.Equal(2f, eye.transform.position.x, 2);
		Assert.DoesNotContain("audio: PutSound", Host.log);
		// MountRight cannot be claimed while MountLeft can.
		Assert.True(InventoryGUIDeadHeadPanel.instance.CanClaimMountPoint("MountLeft"));
		Assert.False(InventoryGUIDeadHeadPanel.instance.CanClaimMountPoint("MountRight"));
	}
}
