// The inventory, inspect popup, hints, highlights and dead-head panel, added by the story scene's builder into the current scene.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// A blank 4 by 4 sprite with a name, so the inspect view and the watch print which picture is
	/// shown.
	/// </summary>
	static Sprite Art(string name) { var s = Blank(); s.name = name; return s; }

	/// <summary>
	/// The source gets one clip named after the source itself.
	/// </summary>
	static SoundSource Sound(string name, Transform parent)
	{
		var s = Obj(name, parent).AddComponent<SoundSource>();
		s.clips = new[] { new AudioClip { name = name } };
		return s;
	}

	/// <summary>
	/// This overload places the button at x, y under the parent and adds a single click call; the
	/// front-end overload takes the parent first.
	/// </summary>
	static UIButton Button(string name, Transform parent, float x, float y, EventDelegate.Callback onClick)
	{
		var b = Obj(name, parent, x, y).AddComponent<UIButton>();
		b.onClick.Add(new EventDelegate(onClick));
		return b;
	}

	static GameObject Tagged(string tag, string name)
	{
		// Reuses an object that already has the tag, then a root object of that name (the leading
		// "/" restricts Find to roots), and only then creates a new root. The tag is set in every
		// case, so later tag lookups find it.
		var go = GameObject.FindGameObjectWithTag(tag) ?? GameObject.Find("/" + name) ?? Obj(name, null);
		go.tag = tag;
		return go;
	}

	static InventoryItem Item(string name)
	{
		var item = ScriptableObject.CreateInstance<InventoryItem>();
		item.name = name;
		item.nameLocalisationKey = name;
		item.inspectLocalisationKey = name + "_Inspect";
		item.sprite = Art(name);
		return item;
	}

	static AnimationCurve Fade(float a, float b) { return AnimationCurve.Linear(0f, a, 0.3f, b); }

	static partial void AddInventory()
	{
		// Cameras and the UI root the story scene may already hold.
		var cam = Tagged("MainCamera", "Main Camera");
		// A camera is added only when none exists, so a story scene's own camera keeps its
		// settings.
		if (cam.GetComponent<Camera>() == null) { var c = cam.AddComponent<Camera>(); c.orthographic = true; c.orthographicSize = 5f; cam.transform.position = new Vector3(0, 0, -10); }
		var rootGo = Tagged("UIRoot", "UIRoot");
		if (rootGo.GetComponent<UIRoot>() == null) rootGo.AddComponent<UIRoot>().manualHeight = 720;
		var uiCam = Tagged("UICamera", "UICamera");
		// Only a newly made UI camera is parented under the UI root; an existing one stays where
		// it is.
		if (uiCam.GetComponent<Camera>() == null) { uiCam.transform.parent = rootGo.transform; uiCam.AddComponent<Camera>().orthographic = true; uiCam.AddComponent<UICamera>(); }
		Transform root = rootGo.transform;

		// Items and who carries them.
		var manager = Obj("InventoryManager", null).AddComponent<InventoryManager>();
		// A fixed id string for the manager's saved state.
		manager.serialisationGuid = "InventoryManager";
		manager.allItems = new[] { Item("Key"), Item("Letter"), Item("Gavin"), Item("Robot") };
		// All four items are owned by Bertram from the start.
		foreach (var item in manager.allItems)
			manager.ownedItems.Add(new InventoryManager.OwnedItem { item = item, owner = "Bertram" });

		// The inventory tab: a drag on Tab slides Slider; Grid gets a slot per item; Inspect shows the selected one.
		var inv = Obj("Inventory", root, 0f, -300f);
		inv.AddComponent<UIAnchor>();
		inv.AddComponent<InventoryRootDesktop>();
		var content = Obj("Content", inv.transform);
		var slider = Obj("Slider", content.transform);
		Obj("Tab", slider.transform).AddComponent<InventoryButton>();
		var grid = Obj("Grid", slider.transform, 100f, 0f).AddComponent<UIGrid>();
		var slot = Host.CreatePrefab("Slot");
		slot.AddComponent<UI2DSprite>();
		slot.AddComponent<UIButton>();
		var inspect = Obj("Inspect", root, 0f, 100f).AddComponent<InventoryInspectGUI>();
		inspect.uiSprite = Obj("Picture", inspect.transform).AddComponent<UI2DSprite>();
		inspect.descriptionLabel = Obj("Description", inspect.transform, 0f, -80f).AddComponent<UILabel>();
		var gui = inv.AddComponent<InventoryGUI>();
		// The slider moves between x -600 when closed and 0 when open.
		gui.slider = slider.transform; gui.closedPosition = new Vector3(-600f, 0f, 0f); gui.openPosition = Vector3.zero;
		gui.content = content; gui.grid = grid; gui.slotPrefab = slot.GetComponent<UI2DSprite>(); gui.inspectGUI = inspect;
		// The Tab button was made before the GUI existed, so it is wired to the GUI here.
		slider.GetComponentInChildren<InventoryButton>().inventoryGUI = gui;

		// An inspect popup of three slides with its two sounds, opened by InspectButton.
		var popupGo = Obj("InspectPopup", root);
		var popup = popupGo.AddComponent<InspectPopup>();
		popup.slides = new GameObject[3];
		for (int i = 0; i < 3; i++) popup.slides[i] = Obj("Slide" + i, popupGo.transform);
		popupGo.AddComponent<InspectActivatePlaySound>().source = Sound("InspectOpenSound", popupGo.transform);
		popupGo.AddComponent<InspectNextSlidePlaySound>().source = Sound("InspectSlideSound", popupGo.transform);
		// The popup starts inactive until InspectButton calls Activate. The test buttons form a
		// column at x 500, spaced 50 apart from y 300 down to 100.
		popupGo.SetActive(false);
		Button("InspectButton", root, 500f, 300f, popup.Activate);

		// A hint at a world spot that hides the inventory, shown and hidden by two buttons.
		var hintPrefab = Host.CreatePrefab("HintWidget").AddComponent<UIWidget>();
		var hint = Obj("Hint", null, 2f, 1f).AddComponent<Hint>();
		hint.serialisationGuid = "Hint-1";
		// Touch and mouse use the same widget prefab.
		hint.hintPrefabTouch = hint.hintPrefabMouse = hintPrefab;
		// Both fades last 0.3 seconds.
		hint.fadeCurveIn = Fade(0f, 1f); hint.fadeCurveOut = Fade(1f, 0f);
		hint.hideInventory = true;
		Button("HintOnButton", root, 500f, 250f, hint.Activate);
		Button("HintOffButton", root, 500f, 200f, hint.Deactivate);

		// Rings for the scene's interactions (the sign and a door), and the show-all / hide-all buttons.
		var door = Obj("Door", null, 3f, 2f);
		door.AddComponent<BoxCollider2D>();
		door.AddComponent<Interaction>().highlight = Interaction.Highlight.Ring;
		var ring = Host.CreatePrefab("Ring");
		ring.AddComponent<TouchPromptCircle>();
		var ringArt = Obj("Sprite", ring.transform);
		ringArt.AddComponent<SpriteRenderer>().sprite = Art("ring");
		ringArt.transform.localScale = Vector3.one * 1.5f;
		var hm = Obj("HighlightManager", null).AddComponent<HighlightManager>();
		var prompt = ring.GetComponent<TouchPromptCircle>();
		// The walk marker and every category below share the one TouchPromptCircle prefab.
		hm.walkHighlightPrefab = prompt; hm.walkHighlightSprite = Art("walk"); hm.runHighlightSprite = Art("run");
		hm.standardHighlightCategoryName = "Interaction";
		foreach (var n in new[] { "Interaction", "SwapViewInteraction", "EnterOtherSceneInteraction", "EnterOtherSceneInteraction_left", "EnterOtherSceneInteraction_up", "EnterOtherSceneInteraction_down", "stairs_up", "stairs_down", "SpeakInteraction", "GavinLiftInteraction", "GavinPlaceInteraction", "SelectGavinInteraction", "HiddenInteraction", "AimInteraction" })
			hm.highlightCategories.Add(new HighlightManager.HighlightCategory { interactionTypeName = n, highlightPrefab = prompt });
		hm.singleTapClip = new AudioClip { name = "tap" }; hm.singleTapVolume = 1f; hm.showAllHighlightsDelay = 0.05f;
		// pop raises scale and alpha from 0 to 1 over 0.3 seconds, and gone lowers them back.
		// Walk, click and hide-all use gone; hover, show-all and both hide-all hover cases use
		// pop.
		var pop = new HighlightManager.HighlightAnimation { scaleCurve = Fade(0f, 1f), alphaCurve = Fade(0f, 1f) };
		var gone = new HighlightManager.HighlightAnimation { scaleCurve = Fade(1f, 0f), alphaCurve = Fade(1f, 0f) };
		hm.walkAnimation = gone; hm.clickAnimation = gone; hm.hoverAnimation = pop; hm.showAllAnimation = pop;
		hm.hideAllAnimation = gone; hm.hideAllHoverAnimation = pop; hm.hideAllExitHoverAnimation = pop;
		Button("ShowAllButton", root, 500f, 150f, hm.ShowAllInteractHighlights);
		Button("HideAllButton", root, 500f, 100f, hm.HideAllInteractHighlights);

		// The dead-head panel: three mount points and two parts, each part shown by one sprite per mount.
		var panel = Obj("DeadHeadPanel", null, 0f, -3f).AddComponent<InventoryGUIDeadHeadPanel>();
		panel.takeSound = Sound("TakeSound", panel.transform);
		panel.putSound = Sound("PutSound", panel.transform);
		string[] mounts = { "MountLeft", "MountMiddle", "MountRight" };
		for (int i = 0; i < mounts.Length; i++)
		{
			// The mounts sit at x -2, 0 and 2, the same x values AddPart uses for start positions.
			var m = Obj(mounts[i], panel.transform, -2f + 2f * i, 0f);
			m.tag = "DeadHeadMountPoint";
			m.AddComponent<BoxCollider>().isTrigger = true;
		}
		// The Eye starts on the left and belongs in the middle; the Jaw starts on the right and
		// belongs on the left.
		AddPart(panel.transform, "Eye", "MountLeft", "MountMiddle", mounts);
		AddPart(panel.transform, "Jaw", "MountRight", "MountLeft", mounts);
		Obj("InventoryWatch").AddComponent<InventoryWatch>();
	}

	// Prints each change of the inventory, inspect view, popup, hint, rings and dead-head panel.
	class InventoryWatch : MonoBehaviour
	{
		/// <summary>
		/// Holds the last state printed for each topic.
		/// </summary>
		readonly Dictionary<string, string> seen = new Dictionary<string, string>();

		void Show(string topic, string state)
		{
			string last;
			// Logs only when a topic is new or its state changed, giving one line per change
			// instead of one per frame.
			if (!seen.TryGetValue(topic, out last) || last != state) Debug.Log(topic + ": " + state);
			seen[topic] = state;
		}

			/// <summary>
			/// LateUpdate reads the states after every Update of the frame has run.
			/// </summary>
			void LateUpdate()
		{
			var gui = InventoryGUI.instance; var im = InventoryManager.instance;
			Show("inventory", (gui.Opened ? "open" : "closed") + ", " + (gui.content.activeSelf ? "visible" : "hidden") + ", slots " + gui.grid.transform.childCount + ", selected " + (im.SelectedItem ?? "none"));
			var inspect = gui.inspectGUI;
			Show("inspect", inspect.gameObject.activeSelf ? inspect.uiSprite.sprite2D.name + " / " + inspect.descriptionLabel.text : "hidden");
			var popup = FindObjectOfType<InspectPopup>();
			Show("popup", popup != null ? "slide " + popup.currentSlide : "closed");
			var hint = FindObjectOfType<Hint>(); var widget = GameObject.Find("/UIRoot/HintWidget(Clone)");
			// The "0" format rounds alpha to a whole number, so 0.4 prints 0 and 0.6 prints 1.
			Show("hint", (hint.Activated ? "active" : "inactive") + (widget == null ? "" : ", widget alpha " + widget.GetComponent<UIWidget>().alpha.ToString("0")));
			var rings = GameObject.Find("/Highlights").GetComponentsInChildren<SpriteRenderer>();
			var shown = new List<string>();
			// A ring counts as shown when it is enabled with alpha above 0.5. Rings under the
			// walk-marker clone are reported by 2D position, and all others by their parent's
			// name.
			foreach (var r in rings) if (r.enabled && r.color.a > 0.5f) shown.Add(r.transform.parent.name == "Ring(Clone)" ? "walk marker at " + r.transform.GetPosition2D() : r.transform.parent.name);
			Show("rings", shown.Count == 0 ? "none" : string.Join(", ", shown.ToArray()));
			var panel = InventoryGUIDeadHeadPanel.instance; var parts = new List<string>();
			foreach (var part in panel.GetComponentsInChildren<DeadHeadPart>()) parts.Add(part.name + " on " + part.MountedTo);
			Show("deadhead", string.Join(", ", parts.ToArray()) + (panel.Solved ? ", solved" : ""));
		}
	}

	// A part starting on start; correct is where it belongs. Its sprites share the part's one trigger collider.
	static void AddPart(Transform panel, string name, string start, string correct, string[] mounts)
	{
		// Maps the start mount to its x. Any name other than MountLeft or MountMiddle gives 2.
		var go = Obj(name, panel, start == "MountLeft" ? -2f : start == "MountMiddle" ? 0f : 2f, 0f);
		go.AddComponent<UIPanel>();
		var col = go.AddComponent<BoxCollider>();
		col.isTrigger = true; col.size = new Vector3(0.5f, 0.5f, 1f);
		var part = go.AddComponent<DeadHeadPart>();
		part.MountedTo = start;
		// A part has exactly one correct mount.
		part.correctMappings = new[] { correct };
		var maps = new List<DeadHeadPart.MountSpriteMapping>();
		// Adds one sprite per mount plus one for DeadHeadPart.draggedName, so three mounts give
		// four mappings, all disabled at first.
		foreach (var mount in new List<string>(mounts) { DeadHeadPart.draggedName })
		{
			var sprite = go.AddComponent<UI2DSprite>();
			sprite.sprite2D = Art(name + mount);
			sprite.enabled = false;
			// maps.Count + 1 numbers the depths 1 to 4 in list order. The dialogue keys read like
			// "Eye_On_MountLeft" and "Eye_Fits".
			maps.Add(new DeadHeadPart.MountSpriteMapping { sprite = sprite, mountName = mount, depth = maps.Count + 1, dialogueOnPlacement = new[] { Say(name + "_On_" + mount), Say(name + "_Fits") } });
		}
		part.mappings = maps.ToArray();
	}
}
