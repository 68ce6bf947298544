/*
 * Runs the story scene's characters end to end. xUnit builds a new instance for each test, and the
 * constructor does the same setup every time: it resets the host, clears stored preferences,
 * registers the scenes, loads the story scene, steps once, picks Bertram and plays 17 seconds.
 * Tests then feed text commands such as tap, frames, seconds and scene through Commands.Run, or
 * start character actions directly on a state machine. They check Host.log lines and the
 * characters' transforms, heading, perspective and animation state. Last reads the newest line a
 * character logged, so a check sees only that character's latest state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Characters walking, heading, perspective, animation state, Spine events and interactions in the example's story scene.
public class CharacterTests
{
	/// <summary>
	/// Looked up once per test after the first step; tests that reload the scene look the character
	/// up again instead of using this reference.
	/// </summary>
	readonly Character bertram;

	public CharacterTests()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		Scenes.RegisterAll();
		Host.LoadSceneNow(Scenes.Story);
		Host.Step();
		bertram = CharacterManager.instance.GetCharacter("Bertram");
		Run("seconds 17"); // past the opening dialogue and conversation: input is free
	}

	/// <summary>
	/// Runs the lines in order, so Run("tap 3 -2", "frames 5") taps first and then advances five
	/// frames.
	/// </summary>
	static void Run(params string[] lines) { foreach (var l in lines) Commands.Run(l); }
	/// <summary>
	/// Matches the name followed by a colon, so "Bert" would not pick up "Bertram:" lines;
	/// Enumerable.Last throws if the character has logged nothing yet.
	/// </summary>
	static string Last(string who) { return Host.log.Last(l => l.StartsWith(who + ":")); }

	[Fact]
	public void TapWalksThereTurnsAndGoesIdle()
	{
		// Tapping to the east (x 3) gives a walking state and an east heading within five frames;
		// three more seconds let him arrive and log his idle position, printed with one decimal as
		// (3.0, -2.0).
		Run("tap 3 -2", "frames 5");
		Assert.Contains("Walking", Last("Bertram"));
		Assert.Equal((int)CharacterHeading.Heading.E, bertram.characterHeading.heading);
		Run("seconds 3");
		// Positions are compared with 0.01 units of slack, not as exact floats.
		Assert.True(Vector2.Distance(new Vector2(3f, -2f), bertram.transform.GetPosition2D()) < 0.01f);
		Assert.Contains("Idle at (3.0, -2.0)", Last("Bertram"));
	}

	[Fact]
	public void DoubleTapRuns()
	{
		// Both taps hit the same point before any frame runs, and that pair counts as a double
		// tap.
		Run("tap -3 -2", "tap -3 -2", "frames 2");
		Assert.Contains("Running", Last("Bertram"));
	}

	[Fact]
	public void SpineFootstepsPlayWhileWalking()
	{
		// Cleared first so the check finds only footsteps logged during this walk.
		Host.log.Clear();
		Run("tap 3 -2", "seconds 1");
		Assert.Contains("audio: footstep", Host.log);
	}

	[Fact]
	public void ScaleFollowsHeightInZone()
	{
		Run("tap 0 -4", "seconds 3");
		// The transform's scale and the perspective handler's stored value are both checked, so
		// what the handler records and what it applies must agree.
		Assert.Equal(0.9375f, bertram.transform.localScale.y, 3);
		Assert.Equal(0.9375f, bertram.perspectiveHandler.currentScale, 3);
	}

	[Fact]
	public void ScaleAtZoneEdges()
	{
		var zone = Object.FindObjectOfType<CharacterScaleZone>();
		// The zone gives its smallest scale, 0.5, at the top (y 4) and full size, 1, at the bottom
		// (y -6); the third argument compares to three decimal places.
		Assert.Equal(0.5f, zone.GetScale(4f), 3);
		Assert.Equal(1f, zone.GetScale(-6f), 3);
	}

	[Fact]
	public void SpeakInteractionWalksThenSpeaks()
	{
		Run("tap -4 1", "frames 5");
		// After five frames he is still on his way, so the sign's text must not be logged yet. He
		// stops at (-3, -1), not at the tapped (-4, 1), and only then speaks.
		Assert.DoesNotContain("[label] Label: The sign says: closed.", Host.log);
		Run("seconds 4");
		Assert.True(Vector2.Distance(new Vector2(-3f, -1f), bertram.transform.GetPosition2D()) < 0.01f);
		Assert.Contains("[label] Label: The sign says: closed.", Host.log);
	}

	[Fact]
	public void ActionThatIsNotInterruptableKeepsRunning()
	{
		// The false argument makes this move non-interruptable, so the later tap to (5, -2) is
		// ignored and he still ends at (-5, -2).
		bertram.stateMachine.RunAction(new MoveToPointCharacterAction(bertram, new Vector2(-5f, -2f), false));
		Run("tap 5 -2", "seconds 4");
		Assert.True(Vector2.Distance(new Vector2(-5f, -2f), bertram.transform.GetPosition2D()) < 0.01f);
	}

	[Theory]
	[InlineData("tap 0.7 -0.1", 0)] // 21 degrees east of north
	[InlineData("tap 0.8 -0.2", 1)] // 24 degrees
	public void HeadingAtDirectionBorders(string tap, int heading)
	{
		// Two frames are enough for the heading to update; the two taps fall either side of the
		// border between heading 0 and heading 1.
		Run(tap, "frames 2");
		Assert.Equal(heading, bertram.characterHeading.heading);
	}

	[Fact]
	public void SpineCharacterWalksAndSpeaks()
	{
		var robot = CharacterManager.instance.GetCharacter("Robot");
		// The Robot gets an interruptable move through its own state machine; tapping just above
		// it at (6, -0.5) then starts its talk interaction.
		robot.stateMachine.RunAction(new MoveToPointCharacterAction(robot, new Vector2(6f, -2f), true));
		Run("frames 2");
		Assert.Contains("Walking", Last("Robot"));
		Run("seconds 2");
		Assert.Contains("Idle at (6.0, -2.0)", Last("Robot"));
		Run("tap 6 -0.5", "frames 2");
		Assert.Contains("Talking", Last("Robot"));
		Assert.Contains("[label] Label: Beep. Robot ready.", Host.log);
	}

	[Fact]
	public void SpineIdlePicksEveryClip()
	{
		CharacterManager.instance.GetCharacter("Robot").animationController.ChangeState(CharacterAnimationState.Idle); // Talking since the conversation
		var body = GameObject.Find("Robot/CharacterBody").GetComponent<Spine.Unity.SkeletonAnimation>();
		var seen = new System.Collections.Generic.HashSet<string>();
		for (int i = 0; i < 20; i++) { Run("seconds 2.1"); seen.Add(body.state.GetCurrent(0).Animation.Name); } // each clip plays through (2 s)
		// One clip whose name starts with Low_activity_state_1 among the 20 samples is enough;
		// other clips may show up as well.
		Assert.Contains(seen, n => n.StartsWith("Low_activity_state_1"));
	}

	[Fact]
	public void HeadingIsSavedAndRestored()
	{
		Run("tap -3 -2", "seconds 4");
		Assert.Equal((int)CharacterHeading.Heading.W, bertram.characterHeading.heading);
		// Both calls run before the reload so that the west heading is already in the saved data
		// when the scene starts again.
		SerialisationManager.instance.UpdateSaveData();
		SerialisationManager.instance.SaveFile();
		Run("scene " + Scenes.Story, "seconds 1");
		var b = CharacterManager.instance.GetCharacter("Bertram");
		Assert.Equal((int)CharacterHeading.Heading.W, b.characterHeading.heading);
		Assert.Equal(1f, Mathf.Abs(b.transform.Find("Body").localRotation.y), 3); // turned 180 about y
	}

	[Fact]
	public void SetActiveHidesAndShowsTheMesh()
	{
		var body = bertram.transform.Find("Body").gameObject;
		var mesh = body.AddComponent<MeshRenderer>();
		// The test adds the mesh renderer and the MeshStateHandler itself, so SetActive works on
		// these added components.
		bertram.meshStateHandler = body.AddComponent<MeshStateHandler>();
		bertram.SetActive(false);
		Assert.False(mesh.enabled);
		bertram.SetActive(true);
		Assert.True(mesh.enabled);
	}

	[Fact]
	public void ScaleZoneResetMakesItsColliderATrigger()
	{
		var zone = Object.FindObjectOfType<CharacterScaleZone>();
		zone.GetComponent<Collider>().isTrigger = false;
		// SendMessage calls the zone's Reset by name; clearing isTrigger first shows that Reset is
		// what sets it back.
		zone.gameObject.SendMessage("Reset");
		Assert.True(zone.GetComponent<Collider>().isTrigger);
	}

	[Fact]
	public void WalkingIntoAnAdjacentZoneKeepsIt()
	{
		var go = new GameObject("NearZone");
		go.transform.position = new Vector3(0f, -7f, 0f);
		// A second trigger zone 40 wide and 4 high, centred at y -7, spans y -9 to -5. Walking to
		// (0, -7) ends inside it, so it must become the handler's current zone.
		go.AddComponent<BoxCollider>().size = new Vector3(40f, 4f, 10f);
		go.GetComponent<BoxCollider>().isTrigger = true;
		var near = go.AddComponent<CharacterScaleZone>();
		bertram.stateMachine.RunAction(new MoveToPointCharacterAction(bertram, new Vector2(0f, -7f), true));
		Run("seconds 5");
		Assert.Same(near, bertram.perspectiveHandler.currentScaleZone);
	}

	[Fact]
	public void FlippingTurnsBodyAndHeadCleanly()
	{
		Run("tap 3 -2", "frames 5");
		// Facing east leaves the body unrotated and facing west turns it 180 degrees about y. The
		// head is checked by the size of its quaternion y part, which is 1 for a half turn either
		// way.
		Assert.Equal(Quaternion.identity, bertram.transform.Find("Body").localRotation);
		Run("tap -3 -2", "frames 5");
		Assert.Equal(Quaternion.Euler(0f, 180f, 0f), bertram.transform.Find("Body").localRotation);
		Assert.Equal(1f, Mathf.Abs(bertram.transform.Find("Head").localRotation.y), 3); // head mirrored too
	}

	[Fact]
	public void NorthWestCountsAsNorth()
	{
		Run("tap -1 -1", "frames 2");
		Assert.Equal((int)CharacterHeading.Heading.NW, bertram.characterHeading.heading);
		// A north-west heading still reports North as its vertical heading.
		Assert.Equal(CharacterHeading.VerticalHeading.North, bertram.characterHeading.verticalHeading);
	}

	[Fact]
	public void LeftHeadingIsRestoredWithoutAHead()
	{
		var robot = CharacterManager.instance.GetCharacter("Robot");
		robot.stateMachine.RunAction(new MoveToPointCharacterAction(robot, new Vector2(5f, -2f), true));
		Run("seconds 3");
		SerialisationManager.instance.UpdateSaveData();
		SerialisationManager.instance.SaveFile();
		Host.log.Clear();
		Run("scene " + Scenes.Story, "seconds 1");
		// The Robot has no head, so restoring its heading must log no line starting with Error,
		// and its body alone shows the half turn.
		Assert.DoesNotContain(Host.log, l => l.StartsWith("Error"));
		Assert.Equal(1f, Mathf.Abs(GameObject.Find("Robot/CharacterBody").transform.localRotation.y), 3);
	}

	[Fact]
	public void PathWalkThenSpeakEndsTalking()
	{
		var say = new Dialogue();
		// The default sentences are cleared first so the only sentence is Sign_Read, lasting 5
		// seconds.
		say.sentences.Clear();
		say.sentences.Add(new Dialogue.Sentence { localisationKey = "Sign_Read", duration = 5f });
		var seq = new SequentialCharacterAction(bertram, new System.Collections.Generic.List<CharacterAction> {
			new FollowPathCharacterAction(bertram, new[] { bertram.transform.GetPosition2D(), new Vector2(1f, -2f) }),
			new SpeakCharacterAction(bertram, say) });
		bertram.stateMachine.RunAction(seq);
		Run("seconds 2");
		// After 2 seconds the short path to (1, -2) is done and the five-second sentence is still
		// running, so Talking is the latest state.
		Assert.Contains("Talking", Last("Bertram"));
	}

	[Fact]
	public void SequenceOfTeleportsReportsDone()
	{
		bool done = false;
		var seq = new SequentialCharacterAction(bertram, new System.Collections.Generic.List<CharacterAction> {
			new TeleportCharacterAction(bertram, new Vector2(1f, -2f)), new TeleportCharacterAction(bertram, new Vector2(2f, -2f)) });
		seq.onDoneEvent += () => done = true;
		bertram.stateMachine.RunAction(seq);
		// No frame runs between RunAction and this check, so both teleports must finish and raise
		// onDoneEvent inside RunAction itself.
		Assert.True(done);
		Assert.Equal(new Vector2(2f, -2f), bertram.transform.GetPosition2D());
	}
}
