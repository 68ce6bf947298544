using System.Linq;
using UnityEngine;
using Xunit;

public class InventoryTests
{
	const string Scene = "InventoryTestScene";

	public InventoryTests()
	{
		Host.Reset();
		Application.platform = RuntimePlatform.LinuxPlayer;
		Screen.height = 720;
		Scenes.RegisterAll();
		// Stand-in for the story scene until Scenes.Story.cs joins: a character, its managers, two interactions.
		Host.RegisterScene(Scene, () =>
		{
			new GameObject("SerialisationManager").AddComponent<SerialisationManager>();
			new GameObject("CharacterManager").AddComponent<CharacterManager>();
			new GameObject("DialogueManager").AddComponent<DialogueManager>();
			new GameObject("TouchManager").AddComponent<TouchManager>();
			var bertram = new GameObject("Bertram");
			bertram.AddComponent<CharacterStateMachine>();
			bertram.AddComponent<CharacterAnimationController>();
			bertram.AddComponent<Character>();
			foreach (var x in new[] { -3f, 3f })
			{
				var i = new GameObject("Door" + x);
				i.transform.position = new Vector3(x, 2f, 0f);
				i.AddComponent<BoxCollider2D>();
				i.AddComponent<Interaction>().highlight = Interaction.Highlight.Ring;
			}
			Scenes.BuildInventoryForTest();
		});
		Host.LoadSceneNow(Scene);
		Host.Step();
	}

	static void Run(params string[] lines) { foreach (var l in lines) Commands.Run(l); }
	static T Get<T>(string path) where T : Component { return Commands.Find(path).GetComponent<T>(); }
	static SpriteRenderer[] Rings() { return Commands.Find("Highlights").GetComponentsInChildren<SpriteRenderer>(true).Where(r => r.transform.parent.name.StartsWith("Door")).ToArray(); }

	[Fact]
	public void DragOnTabOpensAndClosesAndSelectsItems()
	{
		var gui = InventoryGUI.instance;
		Run("drag UI Root/Inventory/Content/Slider/Tab 3 0", "seconds 0.5");
		Assert.True(gui.Opened);
		Assert.Equal(2, Commands.Find("UI Root/Inventory/Content/Slider/Grid").transform.childCount);
		Run("click UI Root/Inventory/Content/Slider/Grid/Slot(Clone)");
		Assert.True(InventoryManager.instance.IsItemSelected("Key"));
		Assert.True(InventoryManager.instance.IsItemOwnedByCharacter("Key", "Bertram"));
		Assert.False(InventoryManager.instance.IsItemOwnedByCharacter("Gavin", "Bertram"));
		Run("click UI Root/Inventory/Content/Slider/Grid/Slot(Clone)");
		Assert.False(InventoryManager.instance.IsItemSelected("Key"));
		Run("drag UI Root/Inventory/Content/Slider/Tab -3 0", "seconds 0.5");
		Assert.False(gui.Opened);
		var token = gui.AddHideCounter();
		Assert.False(Commands.Find("UI Root/Inventory/Content").activeSelf);
		gui.RemoveHideCounter(token);
		Assert.True(Commands.Find("UI Root/Inventory/Content").activeSelf);
	}

	[Fact]
	public void DesktopRootShrinksOnATallScreen()
	{
		Screen.height = 1440;
		Run("frames 1");
		Assert.Equal(0.5f, Commands.Find("UI Root/Inventory").transform.localScale.x, 3);
		Assert.Equal(-0.25f, Get<UIAnchor>("UI Root/Inventory").relativeOffset.y, 3);
	}

	[Fact]
	public void InspectShowsItemAndPopupStepsThroughSlides()
	{
		Run("drag UI Root/Inventory/Content/Slider/Tab 3 0", "seconds 0.5", "click UI Root/Inventory/Content/Slider/Grid/Slot(Clone)");
		Assert.Equal("Key", Get<InventoryInspectGUI>("UI Root/Inspect").uiSprite.sprite2D.name);
		Assert.Equal("Key_Inspect", Get<InventoryInspectGUI>("UI Root/Inspect").descriptionLabel.text);
		Run("click UI Root/InspectButton");
		Assert.Contains("audio: InspectOpenSound", Host.log);
		Run("click UI Root/InspectPopup", "click UI Root/InspectPopup");
		Assert.Equal(2, Host.log.Count(l => l == "audio: InspectSlideSound"));
		Assert.True(Commands.Find("UI Root/InspectPopup/Slide2").activeSelf);
		Run("click UI Root/InspectPopup");
		Assert.False(Commands.Find("UI Root/InspectPopup").activeSelf);
	}

	[Fact]
	public void HintFadesInAndOut()
	{
		Run("click UI Root/HintOnButton", "seconds 0.5");
		var widget = Commands.Find("UI Root/HintWidget(Clone)").GetComponent<UIWidget>();
		Assert.Equal(1f, widget.alpha, 2);
		Assert.False(Commands.Find("UI Root/Inventory/Content").activeSelf);
		Run("click UI Root/HintOffButton", "seconds 0.5");
		Assert.Equal(0f, widget.alpha, 2);
		Assert.True(Commands.Find("UI Root/Inventory/Content").activeSelf);
	}

	[Fact]
	public void ActiveHintComesBackAfterSaveAndLoad()
	{
		Run("click UI Root/HintOnButton", "seconds 0.5");
		SerialisationManager.instance.UpdateSaveData();
		SerialisationManager.instance.SaveFile();
		Run("scene " + Scene, "seconds 0.5");
		Assert.True(Commands.Find("Hint").GetComponent<Hint>().Activated);
		Assert.Equal(1f, Commands.Find("UI Root/HintWidget(Clone)").GetComponent<UIWidget>().alpha, 2);
	}

	[Fact]
	public void HighlightsShowOnTapShowAllAndHideAll()
	{
		Assert.Equal(2, Rings().Length);
		bool fired = false;
		HighlightManager.instance.onAllHighlightsShown += () => fired = true;
		Run("tap 3 2", "frames 2");
		Assert.Contains("audio: tap", Host.log);
		Assert.True(Rings().Single(r => r.transform.parent.name == "Door3Highlight").enabled);
		Run("seconds 0.5", "click UI Root/ShowAllButton", "frames 1");
		Assert.Equal(1, Rings().Count(r => r.enabled));
		Run("seconds 0.5");
		Assert.True(fired);
		Assert.True(Rings().All(r => r.enabled && r.color.a > 0.9f));
		Run("click UI Root/HideAllButton", "seconds 0.5");
		Assert.True(Rings().All(r => !r.enabled));
	}

	[Fact]
	public void WalkMarkerAndHKey()
	{
		Run("tap 0 -1", "frames 1");
		var marker = Commands.Find("Highlights/Ring(Clone)").GetComponentInChildren<SpriteRenderer>();
		Assert.True(marker.enabled);
		Assert.Equal(-1f, marker.transform.position.y, 2);
		Run("seconds 0.5", "key H", "click UI Root/ShowAllButton", "seconds 0.5");
		Assert.True(Rings().All(r => !r.enabled));
		Run("key H", "click UI Root/ShowAllButton", "seconds 0.5");
		Assert.True(Rings().All(r => r.enabled));
	}

	[Fact]
	public void ShowAllDoesNothingWhileADisableTokenIsHeld()
	{
		var token = HighlightManager.instance.AddDisableToken();
		Run("click UI Root/ShowAllButton", "seconds 0.5");
		Assert.True(Rings().All(r => !r.enabled));
		Assert.False(HighlightManager.instance.highlighted);
		HighlightManager.instance.RemoveDisableToken(token);
		Run("click UI Root/ShowAllButton", "seconds 0.5");
		Assert.True(Rings().All(r => r.enabled));
	}

	[Fact]
	public void DeadHeadPartsMountAndSolve()
	{
		var panel = InventoryGUIDeadHeadPanel.instance;
		Run("drag DeadHeadPanel/Eye 0 -3", "frames 2");
		Assert.Contains("audio: TakeSound", Host.log);
		Assert.Contains("audio: PutSound", Host.log);
		Assert.Equal("MountMiddle", Get<DeadHeadPart>("DeadHeadPanel/Eye").MountedTo);
		Assert.False(panel.CanClaimMountPoint("MountMiddle"));
		Assert.True(panel.CanClaimMountPoint("MountLeft"));
		Assert.Contains(Host.log, l => l.Contains("Eye_"));
		Assert.False(panel.Solved);
		Run("seconds 2", "drag DeadHeadPanel/Jaw -2 -3", "frames 2");
		Assert.True(panel.Solved);
	}

	[Fact]
	public void DropOnATakenMountSendsThePartBack()
	{
		var eye = Get<DeadHeadPart>("DeadHeadPanel/Eye");
		Run("drag DeadHeadPanel/Eye 2 -3", "frames 2");
		Assert.Equal("MountLeft", eye.MountedTo);
		Assert.Equal(-2f, eye.transform.position.x, 2);
		Assert.False(InventoryGUIDeadHeadPanel.instance.CanClaimMountPoint("MountLeft"));
		Assert.False(InventoryGUIDeadHeadPanel.instance.CanClaimMountPoint("MountRight"));
	}
}
