// Meat table minigame: its main menu, and the table scene (trough of pieces, work area, highlight, instructions panel,
// picture creator and picture screen with save and share). MeatPointer turns the typed `drag` of a piece into mouse input
// (hold LeftShift: right button, hold LeftControl: a second touch turning round the piece), as a screen would give it.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Pairs each meat-table scene name from Scenes with the method that builds it. RegisterAll
	/// calls this together with the other areas' registrations.
	/// </summary>
	static partial void RegisterMeatTable()
	{
		Host.RegisterScene(MeatTableMainMenu, BuildMeatTableMainMenu);
		Host.RegisterScene(MeatTable, BuildMeatTable);
	}

	// AchievementManager is internal to the game assembly, so it is asked by reflection.
	public static bool MeatAchieved(string id) { return (bool)typeof(MeatTableGame).Assembly.GetType("AchievementManager").GetMethod("IsUnlocked").Invoke(null, new object[] { id }); }

	/// <summary>
	/// The tween is left disabled, so nothing fades when the object wakes. It stays still until
	/// some other code enables or plays it.
	/// </summary>
	static TweenAlpha MeatFade(GameObject go, float from, float to, float duration)
	{
		return Add<TweenAlpha>(go, t => { t.from = from; t.to = to; t.duration = duration; t.enabled = false; });
	}

	/// <summary>
	/// Each clip name becomes an empty AnimationClip of the given length, registered under that
	/// same name. This lets lookups such as trough["MeatTable_clearTrough"] and IsPlaying(name)
	/// find it. playAutomatically is off, so no clip starts on its own.
	/// </summary>
	static Animation MeatAnim(GameObject go, float length, params string[] clips)
	{
		var a = Add<Animation>(go, x => x.playAutomatically = false);
		foreach (var c in clips) a.AddClip(new AnimationClip { name = c, length = length }, c);
		return a;
	}

	/// <summary>
	/// The logo fades from 0 to 1 over 0.5 s, and the Play button pulses with a 0.5 s clip. Both
	/// tweens and clips wait to be started by other code.
	/// </summary>
	static void BuildMeatTableMainMenu()
	{
		Cam();
		var m = Add<MeatTableMainMenu>(Obj("MeatTableMainMenu"), x =>
		{
			x.logoImage = Add<UI2DSprite>(Obj("Logo"), s => s.sprite2D = Blank());
			MeatFade(x.logoImage.gameObject, 0f, 1f, 0.5f);
		});
		// The logo is created with no parent and then moved under the menu. Passing false keeps
		// its local position at zero, not its world position.
		m.logoImage.transform.SetParent(m.transform, false);
		m.playButton = Button(m.transform, "Play", m.PlayClicked).GetComponent<UIButton>();
		m.playButtonAnimation = MeatAnim(m.playButton.gameObject, 0.5f, "Pulse");
	}

	static void BuildMeatTable()
	{
		Core();
		Cam();
		// The pool is added before MeatTableGame. Adding a component to an active object wakes it
		// at once, so the pool already exists when the game wakes.
		Add<MeatTableObjectPool>(Obj("MeatTableObjectPool"), p => p.initSize = 6);
		var game = Add<MeatTableGame>(Obj("MeatTable"));
		var root = game.transform;
		game.clearTableCurve = Curve(1f, 1f);
		game.selectMeatAudioClips = new[] { new AudioClip { name = "meat_select_0" }, new AudioClip { name = "meat_select_1" } };
		game.slideInMeatAudioClip = new AudioClip { name = "meat_slide_in" };
		// The table collider is centred at (0, 1) and is 8 by 5, so it covers x from -4 to 4 and y
		// from -1.5 to 3.5.
		game.workAreaCollider2D = Add<BoxCollider2D>(Obj("Table", root, 0f, 1f), b => b.size = new Vector2(8f, 5f));
		game.piecesTransform = Obj("Pieces", root).transform;
		// At y -3.5 the trough sits below the table's lower edge at -1.5.
		game.troughTransform = Obj("Trough", game.piecesTransform, 0f, -3.5f).transform;
		var trough = MeatAnim(game.troughTransform.gameObject, 0.5f, "MeatTable_clearTrough", "MeatTable_newTrough");
		// Clearing is the trough's default clip. MeatPointer watches both clip names to report
		// changes.
		trough.clip = trough["MeatTable_clearTrough"].clip;
		var sprites = new[] { Blank(100, 100), Blank(120, 80), Blank(80, 140) };
		// The three spots land at x = -2 + 2i, that is -2, 0 and 2. All three share the same three
		// sprite sizes.
		for (int i = 0; i < 3; i++) Add<MeatTablePiecePositioner>(Obj("Spot" + i, game.troughTransform, -2f + 2f * i, 0f), p => p.validSprites = sprites);
		var hl = Obj("Highlight", root);
		game.pieceHighlight = Add<MeatTablePieceHighlight>(hl, h => h.sprites = new[] { Add<SpriteRenderer>(Obj("Ring0", hl.transform)), Add<SpriteRenderer>(Obj("Ring1", hl.transform)) });

		var ui = Obj("UI", root).transform;
		var instructions = Obj("Instructions", root);
		var ins = Add<MeatTableInstructionsUI>(instructions, x =>
		{
			x.backgroundSprite = Add<UI2DSprite>(Obj("Background", instructions.transform), s => s.sprite2D = Blank());
			MeatFade(x.backgroundSprite.gameObject, 0f, 1f, 0.3f);
			MeatAnim(instructions, 0.5f, "MeatTable_instructions");
		});
		ins.closeButton = Button(instructions.transform, "Close", ins.Close).GetComponent<UIButton>();
		ins.onInstructionsShown += shown => Debug.Log("Meat table: instructions " + (shown ? "shown" : "closed"));
		// The panel stays hidden until ins.Show runs. The Instructions button is given
		// game.Disable together with ins.Show.
		instructions.SetActive(false);
		game.instructionsButtonGO = Button(ui, "Instructions", game.Disable, ins.Show);

		var creator = Add<MeatTablePictureCreator>(Obj("PictureCreator", root), c =>
		{
			c.tableCamera = Add<Camera>(Obj("TableCamera", c.transform), k => k.orthographic = true);
			c.compositeCamera = Add<Camera>(Obj("CompositeCamera", c.transform), k => k.orthographic = true);
			c.tableImageTexture = Add<UITexture>(Obj("TableImage", c.transform));
		});
		// The creator is deactivated once its two cameras and texture exist.
		creator.gameObject.SetActive(false);
		var picture = Obj("Picture", root);
		var pui = Add<MeatTablePictureUI>(picture, p =>
		{
			p.pictureCreator = creator;
			Add<Camera>(Obj("PictureCamera", picture.transform));
			p.mainPanel = Add<UIPanel>(Obj("Panel", picture.transform));
			p.pictureTexture = Add<UITexture>(Obj("PictureTexture", p.mainPanel.transform));
			p.fullscreenFlashSprite = Add<UI2DSprite>(Obj("Flash", picture.transform), s => s.sprite2D = Blank());
			// The flash runs the other way from the other fades, from 1 to 0 over 0.3 s.
			MeatFade(p.fullscreenFlashSprite.gameObject, 1f, 0f, 0.3f);
			p.buttonGrid = Add<UIGrid>(Obj("Buttons", p.mainPanel.transform));
		});
		var buttons = pui.buttonGrid.transform;
		pui.confirmButton = Button(buttons, "Confirm", pui.SavePicture).GetComponent<UIButton>();
		pui.shareButton = Button(buttons, "Share", pui.SharePicture).GetComponent<UIButton>();
		pui.cancelButton = Button(buttons, "Discard", pui.DiscardPicture).GetComponent<UIButton>();
		// A second Save button, on the panel rather than in the grid, calls the same SavePicture
		// as Confirm.
		Button(pui.mainPanel.transform, "Save", pui.SavePicture);
		pui.sharePopup = Obj("SharePopup", picture.transform);
		Button(pui.sharePopup.transform, "Cancel", pui.CancelSharing);
		pui.shareDetailsUI = Add<MeatTableShareDetailsUI>(Obj("ShareDetails", picture.transform));
		// The message is set before ShareOnFacebook, so the post carries it.
		Button(pui.shareDetailsUI.transform, "Post", () => { pui.SetSocialMessage("My meat table"); pui.ShareOnFacebook(); });
		picture.SetActive(false);
		creator.onPictureTaken += () => Debug.Log("Meat table: picture " + creator.compositeRenderTexture.width + "x" + creator.compositeRenderTexture.height + " taken");
		Button(ui, "TakePicture", game.Disable, pui.Flash, creator.TakePicture);
		Button(ui, "NewTrough", game.NewTrough);
		Button(ui, "NewTable", game.NewTable);
		// The whole UI object follows the game's enabled state. This hides every button,
		// Instructions and TakePicture included, while input is disabled.
		game.onEnableChanged += on => { Debug.Log("Meat table: input " + (on ? "enabled" : "disabled")); ui.gameObject.SetActive(on); };
		// The trough's Animation is the one built by MeatAnim above.
		Add<MeatPointer>(Obj("MeatPointer"), x => x.trough = game.troughTransform.GetComponent<Animation>());
	}

	// Gives each piece the pointer that turns an NGUI drag of it into the mouse (or two touches) over frames; prints trough animations and new pieces.
	public class MeatPointer : MonoBehaviour
	{
		public Animation trough;
		/// <summary>
		/// An empty string means no trough clip is playing. Keeping the previous value lets Update
		/// log only changes.
		/// </summary>
		string playing = "";

		void Update()
		{
			// Done every frame, so pieces created later, for example by a new trough, get a
			// pointer on the next frame.
			foreach (var p in FindObjectsOfType<MeatTablePiece>()) Toolbox.GetOrAddComponent<MeatPiecePointer>(p.gameObject);
			// clearTrough is tested first, so it is reported whenever both clips play at once.
			string now = trough.IsPlaying("MeatTable_clearTrough") ? "MeatTable_clearTrough" : trough.IsPlaying("MeatTable_newTrough") ? "MeatTable_newTrough" : "";
			if (now != playing && now != "") Debug.Log("Meat table: trough plays " + now);
			// Only on entering newTrough are the pieces under the trough listed, with their sprite
			// sizes.
			if (now != playing && now == "MeatTable_newTrough")
				foreach (var p in trough.GetComponentsInChildren<MeatTablePiece>()) Debug.Log("Meat table: " + p.name + " in " + p.transform.parent.name + " shows " + p.SpriteRenderer.sprite.rect.size);
			playing = now;
		}
	}

	public class MeatPiecePointer : MonoBehaviour
	{
		/// <summary>
		/// pivot is the piece's position at the press. at is the latest world point of the drag.
		/// </summary>
		Vector3 pivot, at;
		/// <summary>
		/// 0 is the left mouse button, 1 the right. It is kept so the release uses the button the
		/// press used.
		/// </summary>
		int button;
		bool twoTouch;

		static Vector3 Screen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

		void OnPress(bool down)
		{
			if (down)
			{
				// Both points start on the piece, so the first mouse event lands on it.
				pivot = at = transform.position;
				twoTouch = Input.GetKey(KeyCode.LeftControl);
				button = Input.GetKey(KeyCode.LeftShift) ? 1 : 0;
				// In two-touch mode the second finger starts one world unit to the right of the
				// pivot.
				if (twoTouch) Touches(at + Vector3.right);
				Host.SetMouse(Screen(at), true, button);
				Host.Step();
				return;
			}
			if (twoTouch)
			{
				// the second finger lifts first; the first one (the mouse) a frame later
				Host.SetTouches();
				Host.Step();
				// The first finger never moved in two-touch mode, so the mouse is released at the
				// pivot rather than at the last drag point.
				at = pivot;
			}
			Host.SetMouse(Screen(at), false, button);
			Debug.Log("Meat table: " + name + " at " + transform.position + " turned " + transform.eulerAngles.z.ToString("0") + " in " + transform.parent.name);
		}

		void OnDrag(Vector2 delta)
		{
			// The NGUI delta is ignored. The absolute world point of the drag is used instead.
			at = UICamera.lastWorldPosition;
			// With two touches the mouse stays put, and only the second finger follows, one unit
			// right of the drag point. Moving round the pivot therefore turns the piece.
			if (twoTouch) Touches(at + Vector3.right);
			else Host.SetMouse(Screen(at), true, button);
		}

		void Touches(Vector3 second)
		{
			// Finger 0 holds still at the pivot while finger 1 moves.
			Host.SetTouches(new Touch { fingerId = 0, position = Screen(pivot), phase = TouchPhase.Stationary }, new Touch { fingerId = 1, position = Screen(second), phase = TouchPhase.Moved });
		}
	}
}
