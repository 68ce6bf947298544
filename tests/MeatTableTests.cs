/*
 * Drives the meat table scenes through text commands, each handed to Commands.Run in turn, then
 * checks scene objects, piece transforms and the lines in Host.log. The constructor runs before
 * every test: it resets Host, registers the scenes, loads the table scene and lets 40 frames pass
 * so the trough is already filled. The helpers look objects up by hierarchy path on every call, so
 * they follow pieces as they move between trough spots and the Pieces parent. OnTable is the
 * shared opening move: it drags the first trough piece onto the table at world point (-2, 1).
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The meat table minigame, driven in the example's meat table scenes.
public class MeatTableTests
{
	public MeatTableTests()
	{
		Host.Reset();
		Scenes.RegisterAll();
		Host.LoadSceneNow(Scenes.MeatTable);
		// Forty frames let the trough fill and log its newTrough clip, which
		// TroughFillsAtStartAndRefillsOnNewTrough checks without waiting further.
		Run("frames 40");
	}

	static void Run(params string[] lines) { foreach (var l in lines) Commands.Run(l); }
	/// <summary>
	/// Substring match over every log line, so the check passes if the text appears anywhere in any
	/// line.
	/// </summary>
	static bool Logged(string s) { return Host.log.Any(l => l.Contains(s)); }
	static GameObject At(string path) { return Commands.Find(path); }
	static MeatTableGame Game { get { return Object.FindObjectOfType<MeatTableGame>(); } }
	static MeatTablePictureUI PictureUI { get { return At("MeatTable/Picture").GetComponent<MeatTablePictureUI>(); } }
	/// <summary>
	/// Trough pieces sit inside Spot0 to Spot2 under Pieces/Trough, and GetComponentInChildren
	/// finds the piece inside the named spot.
	/// </summary>
	static MeatTablePiece PieceIn(int spot) { return At("MeatTable/Pieces/Trough/Spot" + spot).GetComponentInChildren<MeatTablePiece>(); }
	/// <summary>
	/// Builds a path for the piece's current parent: a table piece is a direct child of Pieces
	/// (MeatTable/Pieces/name), and a trough piece gives MeatTable/Pieces/Trough/SpotN/name.
	/// </summary>
	static string PathOf(MeatTablePiece p) { return "MeatTable/" + (p.transform.parent.name == "Pieces" ? "Pieces/" : "Pieces/Trough/" + p.transform.parent.name + "/") + p.name; }
	static MeatTablePiece OnTable()
	{
		var p = PieceIn(0);
		// The drag target is in world units; later asserts compare the piece position with (-2, 1,
		// 0) to confirm it landed on the table.
		Run("drag " + PathOf(p) + " -2 1");
		return p;
	}

	[Fact]
	public void MenuPlayLoadsTableAndInstructionsShowAndClose()
	{
		Host.Reset();
		Scenes.RegisterAll();
		Host.LoadSceneNow(Scenes.MeatTableMainMenu);
		Run("seconds 1", "click MeatTableMainMenu/Play", "seconds 1");
		Assert.Equal(Scenes.MeatTable, Application.loadedLevelName);
		Run("frames 2", "click MeatTable/UI/Instructions", "seconds 1");
		Assert.True(At("MeatTable/Instructions/Close").activeInHierarchy);
		// The game component is disabled while the instructions are open, and Close enables it
		// again.
		Assert.False(Game.enabled);
		Run("click MeatTable/Instructions/Close", "frames 1");
		Assert.False(At("MeatTable/Instructions").activeSelf);
		Assert.True(Game.enabled && Logged("instructions shown") && Logged("instructions closed") && Logged("input enabled"));
	}

	[Fact]
	public void TroughFillsAtStartAndRefillsOnNewTrough()
	{
		for (int i = 0; i < 3; i++) Assert.True(PieceIn(i).gameObject.activeSelf);
		Assert.True(Logged("trough plays MeatTable_newTrough"));
		// Clearing the log lets the next checks tell the refill clip apart from the one logged at
		// start-up.
		Host.log.Clear();
		Run("click MeatTable/UI/NewTrough", "seconds 0.3");
		// After 0.3 s only the clearing clip has played; the refill clip and slide-in sound are
		// checked 1.5 s later.
		Assert.True(Logged("trough plays MeatTable_clearTrough") && !Logged("trough plays MeatTable_newTrough"));
		Run("seconds 1.5");
		Assert.True(Logged("trough plays MeatTable_newTrough") && Logged("audio: meat_slide_in"));
	}

	[Fact]
	public void RefilledPiecePicksByItsNewSpriteSize()
	{
		// A 300 by 60 sprite is set as every spot's only valid sprite, so the refilled pieces take
		// this wide shape.
		var wide = Sprite.Create(new Texture2D(300, 60), new Rect(0, 0, 300, 60), new Vector2(0.5f, 0.5f));
		foreach (var spot in Object.FindObjectsOfType<MeatTablePiecePositioner>()) spot.validSprites = new[] { wide };
		Run("click MeatTable/UI/NewTrough", "seconds 2");
		var p = OnTable();
		// The 3 s wait lets the drag highlight fade, so a highlight afterwards comes from the tap.
		// The tap lands 0.1 units inside the right edge of the piece's rendered bounds.
		Run("seconds 3", "tap " + (p.SpriteRenderer.bounds.max.x - 0.1f) + " 1");
		Assert.True(At("MeatTable/Highlight").activeSelf);
	}

	[Fact]
	public void PieceDragsOntoTableTurnsAndHighlights()
	{
		var p = OnTable();
		Assert.True(Vector3.Distance(new Vector3(-2f, 1f, 0f), p.transform.position) < 1e-3f);
		Assert.Equal("Pieces", p.transform.parent.name);
		Assert.True(At("MeatTable/Highlight").activeSelf);
		// With LeftShift, a one-unit drag to the left turns the piece instead of moving it: the
		// position stays put and z becomes 5 degrees.
		Run("hold LeftShift", "drag MeatTable/Pieces/" + p.name + " -3 1", "release LeftShift");
		Assert.Equal(5f, p.transform.eulerAngles.z, 1);
		Assert.True(Vector3.Distance(new Vector3(-2f, 1f, 0f), p.transform.position) < 1e-3f);
		// With LeftControl, a drag one unit up takes z from 5 to 95 degrees.
		Run("hold LeftControl", "drag MeatTable/Pieces/" + p.name + " -2 2", "release LeftControl", "frames 3");
		Assert.Equal(95f, p.transform.eulerAngles.z, 1);
		Assert.False(Logged("Exception"));
		// Three seconds without input let the highlight switch off.
		Run("seconds 3");
		Assert.False(At("MeatTable/Highlight").activeSelf);
	}

	[Fact]
	public void PieceDroppedOutsideTableGoesBackToTrough()
	{
		var p = PieceIn(2);
		// (2, -2.5) is off the table, so the piece goes back under its Spot2 parent.
		Run("drag " + PathOf(p) + " 2 -2.5");
		Assert.Equal("Spot2", p.transform.parent.name);
	}

	[Fact]
	public void TablePieceMovesOnlyPastThreshold()
	{
		var p = OnTable();
		// A 0.05-unit drag stays under the move threshold, so x keeps -2 to three decimals; the
		// two-unit drag after it does move the piece.
		Run("drag MeatTable/Pieces/" + p.name + " -2.05 1");
		Assert.Equal(-2f, p.transform.position.x, 3);
		Run("drag MeatTable/Pieces/" + p.name + " 0 2");
		Assert.True(p.transform.position.x > -1f);
	}

	[Fact]
	public void TouchRotateEndStopsRotatingSoHighlightFadesLater()
	{
		var p = OnTable();
		// After the control-drag rotation the highlight is off within two frames; a tap at the
		// piece selects it again, and the 3 s wait checks that it still fades.
		Run("hold LeftControl", "drag MeatTable/Pieces/" + p.name + " -2 2", "release LeftControl", "frames 2");
		Assert.False(At("MeatTable/Highlight").activeSelf);
		Run("tap -2 1");
		Assert.True(At("MeatTable/Highlight").activeSelf);
		Run("seconds 3");
		Assert.False(At("MeatTable/Highlight").activeSelf);
	}

	[Fact]
	public void TouchRotatedPieceStaysOnTableListSoNewTableClearsIt()
	{
		var p = OnTable();
		Run("seconds 3", "hold LeftControl", "drag MeatTable/Pieces/" + p.name + " -2 2", "release LeftControl", "frames 2");
		Run("click MeatTable/UI/NewTable", "seconds 3");
		// Passes if, after New Table, the piece is inactive or is no longer a child of Pieces.
		Assert.False(p.gameObject.activeSelf && p.transform.parent.name == "Pieces");
	}

	[Fact]
	public void RotationCutShortByNewTroughStillLetsLaterSelectionFade()
	{
		var p = OnTable();
		Vector3 at = Camera.main.WorldToScreenPoint(p.transform.position);
		// The mouse is held down on the piece across the New Trough click and released only
		// afterwards, so the rotation is cut short.
		Host.SetMouse(at, true, 1);
		Run("frames 2", "click MeatTable/UI/NewTrough", "seconds 2");
		Host.SetMouse(at, false, 1);
		Run("frames 1", "tap -2 1");
		Assert.True(At("MeatTable/Highlight").activeSelf);
		Run("seconds 3");
		Assert.False(At("MeatTable/Highlight").activeSelf);
	}

	[Fact]
	public void SecondFingerLiftingWhileDraggingDropsPieceWithoutError()
	{
		var p = PieceIn(0);
		var cam = Camera.main;
		// Screen position of the table drop point, shared by the mouse and both touches.
		Vector3 table = cam.WorldToScreenPoint(new Vector3(-2f, 1f, 0f));
		Host.SetMouse(cam.WorldToScreenPoint(p.transform.position), true);
		Run("frames 1");
		Host.SetMouse(table, true);
		Run("frames 2");
		// Two touches appear mid-drag, the second 50 pixels to the right. Calling SetTouches with
		// no arguments then lifts both while the mouse button stays down.
		Host.SetTouches(new Touch { position = table }, new Touch { fingerId = 1, position = table + new Vector3(50f, 0f, 0f) });
		Run("frames 2");
		Host.SetTouches();
		Run("frames 2");
		Assert.False(Logged("Exception"));
		Assert.False(At("MeatTable/Highlight").activeSelf);
		Host.SetMouse(table, false);
		Run("frames 2");
		// Releasing the mouse at the table point still drops the piece there.
		Assert.True(Vector3.Distance(new Vector3(-2f, 1f, 0f), p.transform.position) < 1e-3f);
	}

	[Fact]
	public void PictureFlashesShowsAndUnlocksAchievement()
	{
		Run("click MeatTable/UI/TakePicture", "frames 1");
		Assert.True(At("MeatTable/Picture/Flash").activeSelf);
		// On the first frame the flash shows, the game is disabled and the UI is hidden.
		Assert.False(Game.enabled || At("MeatTable/UI").activeSelf);
		Run("seconds 0.5");
		Assert.True(Scenes.MeatAchieved("achievement06"));
		// Checks by reference that the picture panel shows the creator's composite render texture
		// itself.
		Assert.Same(PictureUI.pictureCreator.compositeRenderTexture, PictureUI.pictureTexture.mainTexture);
		Assert.True(At("MeatTable/Picture/Panel/Buttons/Share").activeSelf && !At("MeatTable/Picture/Flash").activeSelf);
	}

	[Fact]
	public void SecondPictureAddsFlashHandlerOnce()
	{
		Run("click MeatTable/UI/TakePicture", "seconds 0.5", "click MeatTable/Picture/Panel/Buttons/Discard", "frames 3");
		Run("click MeatTable/UI/TakePicture", "seconds 0.5");
		// After two pictures the flash tween holds a single onFinished handler.
		Assert.Single(At("MeatTable/Picture/Flash").GetComponent<TweenAlpha>().onFinished);
		// Exactly two log lines, one per picture, each giving 500x560.
		Assert.Equal(2, Host.log.Count(l => l.Contains("picture 500x560 taken")));
	}

	[Fact]
	public void SaveWritesPngOfPictureSizeAndBringsButtonsBack()
	{
		Run("click MeatTable/UI/TakePicture", "seconds 0.5", "click MeatTable/Picture/Panel/Save");
		Run("frames 2");
		string line = Host.log.Last(l => l.Contains("Saved picture to "));
		// 17 is the length of "Saved picture to ", so the rest of the line is the file path.
		var bytes = File.ReadAllBytes(line.Substring(line.IndexOf("Saved picture to ") + 17).Trim());
		// A PNG file has an 8-byte signature followed by the IHDR chunk, whose big-endian width
		// sits at bytes 16-19 and height at bytes 20-23.
		Assert.Equal(500, (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19]);
		Assert.Equal(560, (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23]);
		Assert.True(At("MeatTable/Picture/Panel/Buttons/Share").activeSelf);
	}

	[Fact]
	public void ShareDetailsPostAndDiscardReturnToGame()
	{
		Run("click MeatTable/UI/TakePicture", "seconds 0.5", "click MeatTable/Picture/Panel/Buttons/Share");
		Assert.True(At("MeatTable/Picture/ShareDetails").activeSelf);
		Run("click MeatTable/Picture/ShareDetails/Post", "frames 2");
		Assert.True(At("MeatTable/Picture/Panel/Buttons/Discard").activeSelf);
		Run("click MeatTable/Picture/Panel/Buttons/Discard", "frames 3");
		Assert.False(At("MeatTable/Picture").activeSelf);
		// Discard hides the picture and brings back both the game and its UI.
		Assert.True(Game.enabled && At("MeatTable/UI").activeSelf && Logged("input enabled"));
	}
}
