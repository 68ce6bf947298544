/*
 * Plays the chase minigame through typed commands. Each test resets the host, clears preferences,
 * registers the scenes, and loads and steps the chase scene; Load can switch to the ghost variant.
 * Tests then drive the game with key, click, tap, seconds and frames. Checks read lane heights,
 * wave and mover positions, ChaseProgressManager's progress and failure counts, and events hooked
 * on that manager. They also read audio, chase and scene log lines, where Logged and Count match
 * text anywhere in a line.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using ChaseSequence;

// The chase minigame, driven in the example's chase scenes on typed commands.
public class ChaseTests
{
	public ChaseTests()
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		Scenes.RegisterAll();
		Load(Scenes.Chase);
	}

	static void Load(string scene) { Host.LoadSceneNow(scene); Host.Step(); }
	static void Run(params string[] lines) { foreach (var l in lines) Commands.Run(l); }
	static bool Logged(string s) { return Host.log.Any(l => l.Contains(s)); }
	static int Count(string s) { return Host.log.Count(l => l.Contains(s)); }
	static GameObject Find(string path) { return Commands.Find(path); }
	static float Y(string path) { return Find(path).transform.position.y; }
	static ChaseProgressManager Progress { get { return ChaseProgressManager.instance; } }

	[Fact]
	public void KeysClickAndTapMoveOneLaneWithSound()
	{
		// Lanes are 1.5 units apart. Up from 0 gives 1.5, the lower-side click brings Bertram back
		// to 0, and the tap at y -3 takes him to -1.5. DownArrow in the bottom lane does nothing,
		// so three lane_switch sounds are logged, not four.
		Run("key UpArrow", "seconds 0.5");
		Assert.Equal(1.5f, Y("Bertram"), 3);
		Assert.Equal(1, Count("audio: lane_switch"));
		Run("click LowerSide", "seconds 0.5");
		Assert.Equal(0f, Y("Bertram"), 3);
		Run("tap 0 -3", "seconds 0.5");
		Assert.Equal(-1.5f, Y("Bertram"), 3);
		Run("key DownArrow", "seconds 0.5");
		Assert.Equal(-1.5f, Y("Bertram"), 3);
		Assert.Equal(3, Count("audio: lane_switch"));
		Assert.True(Logged("chase: lane 2"));
	}

	[Fact]
	public void WavesScrollAtChaseSpeedCartMovesAndGavinFlees()
	{
		// The wave is looked up only after 3.05 seconds, once it exists.
		Run("seconds 3.05");
		var wave = Find("WaveEasy(Clone)");
		Run("seconds 1");
		// Precision 0 rounds both values to whole units before comparing.
		Assert.Equal(7f, wave.transform.position.x, 0);
		ChaseSpeedController.instance.speed = 2f;
		Run("seconds 1");
		// At speed 2 the wave covers 10 units in one second, from 7 to -3, so the scroll follows
		// the chase speed.
		Assert.Equal(-3f, wave.transform.position.x, 0);
		Assert.Equal(-1.5f, Y("Gavin"), 3);
		float cart = wave.transform.Find("Cart").localPosition.x;
		Run("seconds 1");
		// Inside the wave the cart moves 2 units left in a second while the crate stays at its
		// local origin.
		Assert.Equal(-2f, wave.transform.Find("Cart").localPosition.x - cart, 1);
		Assert.Equal(0f, wave.transform.Find("Crate").localPosition.x, 3);
	}

	[Fact]
	public void HitFailsDodgeWithAnimationSoundDialogueAndCollider()
	{
		// Starting at -1 makes the check fail if the event never fires; 0.5 is the value it
		// passes.
		float failed = -1f;
		Progress.onDodgeFailed += p => failed = p;
		Run("seconds 6.2");
		Assert.Equal(0.5f, failed, 3);
		var crate = Find("WaveEasy(Clone)/Crate");
		Assert.True(crate.transform.Find("Sprite").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Collided"));
		Assert.True(Logged("audio: crash"));
		Assert.True(DialogueManager.instance.IsRunningDialouge);
		// The hit crate's collider is turned off, so it cannot count twice.
		Assert.False(crate.GetComponent<Collider2D>().enabled);
		Run("seconds 1");
		// One more second still gives exactly one dodge line for this wave.
		Assert.Equal(1, Count("chase: dodge, progress"));
	}

	[Fact]
	public void PassedObstacleIsADodgeAndPickupIsPickedUp()
	{
		Run("key UpArrow", "seconds 6.6");
		Assert.True(Logged("chase: pickup"));
		Assert.False(Find("WaveEasy(Clone)/Apple").activeSelf);
		// Changing lane dodges the obstacle and takes the apple, and the dodge raises progress to
		// 0.75 with no failed dodge logged.
		Assert.True(Logged("chase: dodge, progress 0.75"));
		Assert.Equal(0.75f, Progress.progress, 3);
		Assert.False(Logged("dodge failed"));
	}

	[Fact]
	public void FailuresFailTheChaseCountRetryAndShowHint()
	{
		Assert.False(Find("Hint").activeSelf);
		bool failed = false;
		Progress.onChaseFailed += () => failed = true;
		// With no input, 12.3 seconds of hits fail the chase.
		Run("seconds 12.3");
		Assert.True(failed);
		Assert.True(Find("Bertram/Fail").activeSelf);
		Assert.Equal(1, ChaseFailureMessage.GetMessage().timesFailed);
		Run("seconds 3");
		// Three seconds later the scene reloads. The failure count carries over as 1, the hint
		// shows and progress is back at 0.5.
		Assert.True(Logged("scene: ChaseScene"));
		Assert.Equal(1, Progress.timesFailed);
		Assert.True(Find("Hint").activeSelf);
		Assert.Equal(0.5f, Progress.progress, 3);
		// Three DodgeFailed messages sent by hand fail the reloaded chase again, giving a count of
		// 2.
		for (int f = 0; f < 3; f++) Progress.SendMessage("DodgeFailed");
		Run("seconds 3.1");
		Assert.Equal(2, Progress.timesFailed);
	}

	[Fact]
	public void GhostFailureSlowsChaseAndDriftsMovers()
	{
		Load(Scenes.ChaseGhost);
		Run("seconds 12.3", "seconds 3");
		// In the ghost variant a failure drops the speed to 0.25, and Gavin and Bertram drift
		// apart past x 10 and x -8.5. Only one scene line names the ghost scene.
		Assert.Equal(0.25f, ChaseSpeedController.instance.speed, 2);
		Assert.True(Find("Gavin").transform.position.x > 10f);
		Assert.True(Find("Bertram").transform.position.x < -8.5f);
		Assert.Equal(1, Count("scene: " + Scenes.ChaseGhost));
	}

	[Fact]
	public void FullProgressEndsChaseAndOrangesLoadNextScene()
	{
		// From 0.85 one more dodge reaches full progress, ends the chase and leaves difficulty at
		// 4.
		Progress.progress = 0.85f;
		Run("key UpArrow", "seconds 6.6");
		Assert.True(Logged("chase: chase succeeded"));
		Assert.Equal(4, ChaseWaveSpawner.instance.difficulty);
		// A failed dodge after success leaves progress at 1.
		Progress.SendMessage("DodgeFailed");
		Assert.Equal(1f, Progress.progress, 3);
		Run("seconds 6");
		Assert.True(Find("Bertram/Crashed").activeSelf);
		// The next scene waits for the crash: not loaded 6 seconds on, loaded by 10.
		Assert.False(Logged("scene: " + Scenes.ChaseNext));
		Run("seconds 4");
		Assert.True(Logged("scene: " + Scenes.ChaseNext));
	}

	[Fact]
	public void GhostSceneLoadsNextSceneOnSuccess()
	{
		Load(Scenes.ChaseGhost);
		Progress.progress = 0.85f;
		// The ghost variant reaches the next scene within the same 6.6 seconds, with no crash
		// wait.
		Run("key UpArrow", "seconds 6.6");
		Assert.True(Logged("scene: " + Scenes.ChaseNext));
	}

	[Fact]
	public void CategoryPlaysClipsInTurnOneAtATimeFollowingAnchor()
	{
		var anchor = Find("Gavin").transform;
		ChaseAudioContainer.instance.PlaySoundFromCategory("Crash", anchor);
		ChaseAudioContainer.instance.PlaySoundFromCategory("Crash", anchor);
		Run("frames 2");
		// Two requests in one frame give a single sound, crash1.
		Assert.Equal(new[] { "audio: crash1" }, Host.log.Where(l => l.StartsWith("audio: crash")).ToArray());
		anchor.position = new Vector3(2f, 3f, 0f);
		Run("frames 2");
		// The pooled player follows its anchor: after Gavin moves, player 0 stands at his new
		// position.
		Assert.Equal(anchor.position, Find("AudioPool/DefaultAudioPlayer0").transform.position);
		Run("seconds 0.6");
		ChaseAudioContainer.instance.PlaySoundFromCategory("Crash", anchor);
		Run("seconds 0.6");
		ChaseAudioContainer.instance.PlaySoundFromCategory("Crash", anchor);
		// The next two requests, 0.6 seconds apart, play crash2 and then crash0, so the category
		// hands out its clips in turn.
		Assert.Equal(new[] { "audio: crash1", "audio: crash2", "audio: crash0" }, Host.log.Where(l => l.StartsWith("audio: crash")).ToArray());
	}

	[Fact]
	public void CategoryAskedWhilePoolIsBusyPlaysWhenAPlayerFrees()
	{
		var busy = new AudioClip { name = "busy", length = 0.3f };
		// Every player a category may use is taken by a 0.3-second clip, so the first crash
		// request has to wait.
		for (int i = 0; i < AudioPool.maxPlayersPerCategory; i++) AudioPool.PlayAudio(busy, Vector3.zero, 1f);
		ChaseAudioContainer.instance.PlaySoundFromCategory("Crash", Find("Gavin").transform);
		Run("seconds 0.5");
		ChaseAudioContainer.instance.PlaySoundFromCategory("Crash", Find("Gavin").transform);
		// By 0.5 s a player is free and the waiting crash plays; the second request adds no
		// further line.
		Assert.Equal(new[] { "audio: crash1" }, Host.log.Where(l => l.StartsWith("audio: crash")).ToArray());
	}
}
