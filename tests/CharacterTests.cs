using System.Linq;
using UnityEngine;
using Xunit;

// Issue 7: characters walking, heading, perspective, animation state, Spine events and interactions in the example's story scene.
public class CharacterTests
{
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

	static void Run(params string[] lines) { foreach (var l in lines) Commands.Run(l); }
	static string Last(string who) { return Host.log.Last(l => l.StartsWith(who + ":")); }

	[Fact]
	public void TapWalksThereTurnsAndGoesIdle()
	{
		Run("tap 3 -2", "frames 5");
		Assert.Contains("Walking", Last("Bertram"));
		Assert.Equal((int)CharacterHeading.Heading.E, bertram.characterHeading.heading);
		Run("seconds 3");
		Assert.True(Vector2.Distance(new Vector2(3f, -2f), bertram.transform.GetPosition2D()) < 0.01f);
		Assert.Contains("Idle at (3.0, -2.0)", Last("Bertram"));
	}

	[Fact]
	public void DoubleTapRuns()
	{
		Run("tap -3 -2", "tap -3 -2", "frames 2");
		Assert.Contains("Running", Last("Bertram"));
	}

	[Fact]
	public void SpineFootstepsPlayWhileWalking()
	{
		Host.log.Clear();
		Run("tap 3 -2", "seconds 1");
		Assert.Contains("audio: footstep", Host.log);
	}

	[Fact]
	public void ScaleFollowsHeightInZone()
	{
		Run("tap 0 -4", "seconds 3");
		Assert.Equal(0.9375f, bertram.transform.localScale.y, 3);
		Assert.Equal(0.9375f, bertram.perspectiveHandler.currentScale, 3);
	}

	[Fact]
	public void ScaleAtZoneEdges()
	{
		var zone = Object.FindObjectOfType<CharacterScaleZone>();
		Assert.Equal(0.5f, zone.GetScale(3f), 3);
		Assert.Equal(1f, zone.GetScale(-5f), 3);
	}

	[Fact]
	public void SpeakInteractionWalksThenSpeaks()
	{
		Run("tap -4 1", "frames 5");
		Assert.DoesNotContain("[label] Label: The sign says: closed.", Host.log);
		Run("seconds 4");
		Assert.True(Vector2.Distance(new Vector2(-3f, -1f), bertram.transform.GetPosition2D()) < 0.01f);
		Assert.Contains("[label] Label: The sign says: closed.", Host.log);
	}

	[Fact]
	public void ActionThatIsNotInterruptableKeepsRunning()
	{
		bertram.stateMachine.RunAction(new MoveToPointCharacterAction(bertram, new Vector2(-5f, -2f), false));
		Run("tap 5 -2", "seconds 4");
		Assert.True(Vector2.Distance(new Vector2(-5f, -2f), bertram.transform.GetPosition2D()) < 0.01f);
	}

	[Theory]
	[InlineData(21f, 0)]
	[InlineData(24f, 1)]
	[InlineData(66f, 1)]
	[InlineData(114f, 3)]
	[InlineData(159f, 4)]
	[InlineData(-159f, 4)]
	[InlineData(-111f, 6)]
	[InlineData(-66f, 7)]
	[InlineData(-24f, 7)]
	public void HeadingAtDirectionBorders(float degrees, int heading)
	{
		float r = degrees * Mathf.Deg2Rad;
		Vector2 from = bertram.transform.GetPosition2D();
		bertram.mover.MoveToPoint(from + new Vector2(Mathf.Sin(r), Mathf.Cos(r)) * 2f, null, false);
		Run("frames 2");
		Assert.Equal(heading, bertram.characterHeading.heading);
	}

	[Fact]
	public void HeadingIsSavedAndRestored()
	{
		Run("tap -3 -2", "seconds 4");
		Assert.Equal((int)CharacterHeading.Heading.W, bertram.characterHeading.heading);
		SerialisationManager.instance.UpdateSaveData();
		SerialisationManager.instance.SaveFile();
		Run("scene " + Scenes.Story, "seconds 1");
		var b = CharacterManager.instance.GetCharacter("Bertram");
		Assert.Equal((int)CharacterHeading.Heading.W, b.characterHeading.heading);
		Assert.Equal(1f, Mathf.Abs(b.transform.Find("Body").localRotation.y), 3); // turned 180 about y
	}
}
