/*
 * Drives the story scene with timed commands and checks the story manager's event index, the label
 * lines in Host.log, tokens, character headings and Spine animation state. The constructor clears
 * Host and PlayerPrefs before loading the scene, so a story position stored by an earlier test
 * does not carry over. It then steps once so the first dialogue is already running. By 17 s the
 * story reaches event 5, logged as FindHotspots, and calling ShowAllInteractHighlights then lets
 * the story finish. Some tests build conversation events with ScriptableObject.CreateInstance and
 * execute or run them directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Story chain, story events, conversation timelines and dialogue, driven in the example's story scene.
public class StoryTests
{
	public StoryTests()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		Scenes.RegisterAll();
		Host.LoadSceneNow(Scenes.Story);
		// One Step is enough for the dialogue to be running, which
		// DialogueShowsEachSentenceAndReportsRunning checks with no further commands.
		Host.Step();
	}

	static void Run(params string[] lines) { foreach (var l in lines) Commands.Run(l); }
	static bool Logged(string s) { return Host.log.Any(l => l.Contains(s)); }
	static StoryEventManager Story { get { return Object.FindObjectOfType<StoryEventManager>(); } }
	static Character Get(string who) { return CharacterManager.instance.GetCharacter(who); }
	/// <summary>
	/// The state of the Body child's SkeletonAnimation; the idle tests read its track 0.
	/// </summary>
	static Spine.AnimationState BodyState(string who) { return Get(who).transform.Find("Body").GetComponent<Spine.Unity.SkeletonAnimation>().state; }

	[Fact]
	public void StoryRunsEventsInOrderAndEnds()
	{
		bool ended = false;
		Story.onStoryEnded += () => ended = true;
		Run("seconds 17");
		Assert.Equal(5, Story.currentIndex);
		HighlightManager.instance.ShowAllInteractHighlights();
		Run("seconds 3");
		Assert.True(Logged("Label: That's everything in here."));
		Assert.True(ended && Story.finished);
		// The third space-separated word of each "story: event N" line is the event index.
		var order = Host.log.Where(l => l.StartsWith("story: event")).Select(l => l.Split(' ')[2]).ToList();
		// events 2 and 4 end in the frame they start, so the watcher sees 0 1 3 5 6
		Assert.Equal(new[] { "0", "1", "3", "5", "6" }, order);
	}

	[Fact]
	public void DialogueShowsEachSentenceAndReportsRunning()
	{
		Assert.True(DialogueManager.instance.IsRunningDialouge);
		Assert.True(TouchManager.instance.InputDisabled);
		Run("seconds 2.1");
		Assert.True(Logged("Label: Or so I thought!"));
		// Takes Bertram's latest log line and expects its fourth word, minus the trailing comma,
		// to be Talking.
		Assert.Equal("Talking", Host.log.Last(l => l.StartsWith("Bertram:")).Split(' ')[3].TrimEnd(','));
		Run("seconds 2");
		// A line with nothing after "Label: " shows the label was cleared after the last sentence.
		Assert.Contains("[label] Label: ", Host.log);
		Assert.True(Logged("story: event 1"));
	}

	[Fact]
	public void SubtitlesOffLeavesLabelEmpty()
	{
		// With subtitles off the dialogue still runs, but the sentence never reaches the label.
		DialogueManager.instance.SubtitlesEnabled = false;
		Run("seconds 4.1");
		Assert.False(Logged("Label: Hello, who are you?"));
		Assert.True(DialogueManager.instance.IsRunningDialouge);
	}

	[Fact]
	public void ConversationFiresTracksHoldsTokensAndTurnsHeading()
	{
		Run("seconds 4.1");
		Assert.True(TouchManager.instance.InputDisabled);
		// Headings are compared as ints, so the heading field holds the enum's integer value.
		Assert.Equal((int)CharacterHeading.Heading.W, Get("Bertram").characterHeading.heading);
		Run("seconds 1");
		Assert.True(TokenManager.instance.HasToken("MetGavin"));
		Assert.StartsWith("PassiveHappy_", Get("Robot").talkStateAnimator.GetCurrentAnimationStateName());
		Run("seconds 3");
		int hello = Host.log.IndexOf("[label] Label: Hello, who are you?");
		// IndexOf gives -1 for a missing line, so this proves both lines were logged and the
		// greeting came first.
		Assert.True(hello >= 0 && hello < Host.log.IndexOf("[label] Label: I'm Gavin!"));
		Run("seconds 1");
		Assert.True(Story.currentIndex >= 3);
		Assert.Equal((int)CharacterHeading.Heading.S, Get("Bertram").characterHeading.heading);
	}

	[Fact]
	public void ConditionalTakesTrueBranchWithToken()
	{
		Run("seconds 10");
		Assert.True(Logged("Label: Good to see you again, Gavin."));
		Assert.False(Logged("Label: I don't know this fellow."));
	}

	[Fact]
	public void ConditionalTakesFalseBranchWithoutToken()
	{
		Run("seconds 7");
		// Taking MetGavin between 7 and 10 s, before the conditional runs, sends the story down
		// its false branch.
		TokenManager.instance.TakeToken("MetGavin");
		Run("seconds 3");
		Assert.True(Logged("Label: I don't know this fellow."));
		Assert.False(Logged("Label: Good to see you again, Gavin."));
	}

	[Fact]
	public void StoryPositionIsSavedAndRestored()
	{
		Run("seconds 17");
		Assert.Equal(5, Story.currentIndex);
		// UpdateSaveData runs before SaveFile so the file holds index 5; reloading the scene then
		// resumes at event 5 without replaying the opening line.
		SerialisationManager.instance.UpdateSaveData();
		SerialisationManager.instance.SaveFile();
		Host.log.Clear();
		Run("scene " + Scenes.Story);
		Assert.Equal(5, Story.currentIndex);
		Assert.False(Logged("Label: Another quiet morning in the shop."));
		Assert.True(Logged("story: event 5 FindHotspots"));
	}

	[Fact]
	public void GoToPreviousAndRewindStepBack()
	{
		Run("seconds 17");
		// Input is turned off first, so the check after stepping back shows that rerunning event 4
		// turned it on.
		TouchManager.instance.inputEnabled = false;
		Story.GoToPreviousEvent(Story.currentEvent);
		// the input-state event 4 runs again and ends at once
		Assert.Equal(5, Story.currentIndex);
		Assert.True(TouchManager.instance.inputEnabled);
		Run("frames 1");
		// Rewind goes back to event 0, whose dialogue is running again within 0.2 s.
		Story.Rewind(Story.currentEvent);
		Assert.Equal(0, Story.currentIndex);
		Run("seconds 0.2");
		Assert.True(DialogueManager.instance.IsRunningDialouge);
	}

	[Fact]
	public void DialogueEventForUnknownCharacterEndsAndStoryGoesOn()
	{
		Run("seconds 17");
		((DialogueStoryEvent)Story.events[6]).characterName = "Nobody";
		HighlightManager.instance.ShowAllInteractHighlights();
		Run("seconds 1");
		Assert.True(Story.finished);
	}

	[Fact]
	public void MoodChangeWhileLipsyncingKeepsTheNewMood()
	{
		Run("seconds 1");
		var ev = ScriptableObject.CreateInstance<ConversationTimelineChangeMoodEvent>();
		ev.mood = DialogueMood.Sad;
		// Runs while Bertram is talking, one second into the story; the new mood must be the
		// current one straight away.
		ev.Execute("Bertram", null);
		Assert.Equal("Sad", Get("Bertram").GetComponent<TalkStateAnimator>().currentMoodString);
	}

	[Fact]
	public void CharacterAnimationEventTeleportsAfterTheClip()
	{
		var ev = ScriptableObject.CreateInstance<ConversationTimelinePlayCharacterAnimationEvent>();
		ev.clipToPlay = "Talk";
		ev.partsToAnimate = ConversationTimelinePlayCharacterAnimationEvent.PartsToAnimate.torso;
		ev.length = 2f;
		ev.teleportCharacterAfter = true;
		ev.teleportDestination = new Vector2(2f, -3f);
		var track = ScriptableObject.CreateInstance<ConversationTimeline>();
		track.characterName = "Gavin";
		track.events.Add(ev);
		var conversation = ScriptableObject.CreateInstance<Conversation>();
		conversation.timelines.Add(track);
		ConversationTimelineManager.instance.RunConversation(conversation);
		// The clip lasts 2 s and the wait is 3 s, so the teleport to (2, -3) has already happened.
		Run("seconds 3");
		Assert.Equal(new Vector2(2f, -3f), Get("Gavin").transform.GetPosition2D());
	}

	[Fact]
	public void SpineIdleClipPlaysThrough()
	{
		var idle = Get("Robot").GetComponent<SpineIdleStateAnimator>();
		string first = idle.GetCurrentAnimationStateName();
		// Sixty single frames with an unchanged state name show the idle clip is not replaced
		// while it plays.
		for (int i = 0; i < 60; i++)
		{
			Run("frames 1");
			Assert.Equal(first, idle.GetCurrentAnimationStateName());
		}
	}

	[Fact]
	public void MoodChangeWhileIdlingRunsOneCycle()
	{
		Run("seconds 1");
		var idle = Get("Gavin").GetComponent<IdleStateAnimator>();
		// Both mood lists hold the same single 2-second clip, so switching to Neutral starts that
		// clip.
		idle.Neutral = idle.Happy = new[] { new IdleStateAnimator.IdleAnim { Name = "Low_activity_state_1_E", Length = 2f } };
		idle.SetBodyMood("Neutral");
		Run("seconds 1.5");
		// the new pick is still playing through, not cut by the old cycle's loop
		Assert.False(BodyState("Gavin").GetCurrent(0).Loop);
	}

	[Fact]
	public void IdleWithNoClipsKeepsCycling()
	{
		var idle = Get("Gavin").GetComponent<IdleStateAnimator>();
		// Empty clip lists give the idle nothing to pick; after 2.5 s track 0 plays Idle_E with no
		// index error logged.
		idle.Neutral = idle.Happy = new IdleStateAnimator.IdleAnim[0];
		idle.SetBodyMood("Neutral");
		Run("seconds 2.5");
		Assert.False(Logged("IndexOutOfRange"));
		Assert.Equal("Idle_E", BodyState("Gavin").GetCurrent(0).ToString());
	}
}
