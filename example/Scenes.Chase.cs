// The chase scene: Bertram runs in three lanes (up/down keys or a tap/click on the upper or lower side) with Gavin fleeing ahead
// and the ghost behind; the wave spawner sends crates, a moving cart, pickups and direction markers, and on success the oranges.
// ChaseGhostScene is the same chase where failure slows it down (ChaseGhostSceneFailure) and success loads the next scene at once.
using System.Collections.Generic;
using UnityEngine;
using ChaseSequence;

public static partial class Scenes
{
	/// <summary>
	/// The ghost variant is registered under its own scene name but is built by the same builder.
	/// </summary>
	public const string ChaseGhost = "ChaseGhostScene";
	/// <summary>
	/// Both variants finish by going to the story scene.
	/// </summary>
	public const string ChaseNext = Story;

	static partial void RegisterChase()
	{
		// Each registration passes a lambda, so the scene is built again from scratch on every
		// load.
		Host.RegisterScene(Chase, () => BuildChase(false));
		Host.RegisterScene(ChaseGhost, () => BuildChase(true));
	}

	/// <summary>
	/// Lane y positions from top to bottom: index 0 is 1.5, index 1 is 0 and index 2 is -1.5.
	/// Obstacles, pickups, the Lanes children and the side triggers all index into this array.
	/// </summary>
	static readonly float[] chaseLanes = { 1.5f, 0f, -1.5f };

	static AudioClip ChaseClip(string name) { return new AudioClip { name = name, length = 0.5f }; }

	// A chase body: a 1x1 collider, optionally a rigidbody that sleeps, and a child "Sprite" with a renderer and an animator.
	static GameObject ChaseBody(string name, Transform parent, float x, float y, string tag, bool body = true)
	{
		var go = Obj(name, parent, x, y);
		go.tag = tag;
		Add<BoxCollider2D>(go, b => b.size = Vector2.one);
		// Kinematic with no gravity, so the body moves only through code. Gavin and the ghost pass
		// body false and get no rigidbody.
		if (body) Add<Rigidbody2D>(go, r => { r.isKinematic = true; r.gravityScale = 0f; });
		AddSprite(Obj("Sprite", go.transform));
		return go;
	}

	static void ChaseObstacle(Transform wave, float x, int lane, float moving = 0f)
	{
		// A positive speed makes a "Cart" with a ChaseMovingObstacle; the default 0 makes a static
		// "Crate". Both count as Bad collisions.
		var go = ChaseBody(moving > 0f ? "Cart" : "Crate", wave, x, chaseLanes[lane], "ChaseCollider");
		Add<ChaseCollider>(go, c => c.collisionType = ChaseCollider.CollisionType.Bad);
		Add<ChasePlayAnimationOnCollision>(go);
		Add<ChasePlayAudioOnCollision>(go, a => a.categoryName = "Crash");
		if (moving > 0f) Add<ChaseMovingObstacle>(go, m => m.speed = moving);
	}

	static void ChasePickupAt(Transform wave, float x, int lane)
	{
		// An apple is a plain chase body marked Good, with no crash sound or animation.
		Add<ChaseCollider>(ChaseBody("Apple", wave, x, chaseLanes[lane], "ChaseCollider"), c => c.collisionType = ChaseCollider.CollisionType.Good);
	}

	// A tall trigger the fleeing character runs into, whichever lane it is in.
	static void ChaseMarker(Transform wave, ChaseFleeingDirection.Direction dir)
	{
		var go = Obj("Marker" + dir, wave, 0f, 0f);
		go.tag = "ChaseFleeingDirection";
		// The 0.5 by 6 trigger is centred on y 0 and reaches 3 above and below. That covers every
		// lane from 1.5 to -1.5.
		Add<BoxCollider2D>(go, b => { b.size = new Vector2(0.5f, 6f); b.isTrigger = true; });
		Add<ChaseFleeingDirection>(go, d => d.direction = dir);
	}

	static GameObject ChaseWave(string name, System.Action<Transform> fill)
	{
		// The wave is filled inside a prefab, so the spawner clones a complete wave each time.
		var wave = Host.CreatePrefab(name);
		fill(wave.transform);
		return wave;
	}

	static ChaseCharacterMover ChaseMover(GameObject go)
	{
		// Finds "Lanes" by name, so BuildChase must create it before any mover is added.
		var lanes = GameObject.Find("Lanes").transform;
		return Add<ChaseCharacterMover>(go, m =>
		{
			// The children are taken in creation order, which matches chaseLanes. Lane index i
			// therefore means the same y for the mover, obstacles and triggers.
			m.lanes = new[] { lanes.GetChild(0), lanes.GetChild(1), lanes.GetChild(2) };
			// A lane change eases in and out over 0.25 seconds. The flee speed curve stays at 1
			// throughout.
			m.moveLaneInterpolation = AnimationCurve.EaseInOut(0f, 0f, 0.25f, 1f);
			m.horizontalFleeSpeedCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
		});
	}

	static CharacterDialogueContainer ChaseLines(GameObject go, string character)
	{
		return Add<CharacterDialogueContainer>(go, d =>
		{
			d.characterName = character;
			// Each character gets one "DodgeFailed" category with two lines, such as
			// "Chase_Gavin_Ouch" and "Chase_Gavin_Careful".
			var cat = new CharacterDialogueContainer.DialogueCategory { name = "DodgeFailed" };
			cat.dialogues.Add(Say("Chase_" + character + "_Ouch"));
			cat.dialogues.Add(Say("Chase_" + character + "_Careful"));
			d.categories.Add(cat);
		});
	}

	static void BuildChase(bool ghost)
	{
		// The save keepers and the level loader come first, before anything of this scene.
		Core();
		var cam = Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		Add<Camera>(cam, c => { c.orthographic = true; c.orthographicSize = 5f; });

		var lanes = Obj("Lanes");
		for (int i = 0; i < chaseLanes.Length; i++) Obj("Lane" + i, lanes.transform, 0f, chaseLanes[i]);

		var managers = Obj("Managers");
		Add<ChaseSpeedController>(managers, s => s.speed = 1f);
		var dm = Add<DialogueManager>(managers);
		dm.DialogueNotPausingGame = true;
		// Subtitles are switched on only when no choice has been stored, so a saved setting is
		// left as it is.
		if (!PlayerPrefs.HasKey(DialogueManager.subtitlesEnabledKey)) dm.SubtitlesEnabled = true;
		Add<ChaseAudioContainer>(managers, a =>
		{
			a.categories.Add(new ChaseAudioContainer.Category { name = "Crash", clips = new[] { ChaseClip("crash0"), ChaseClip("crash1"), ChaseClip("crash2") } });
			a.categories.Add(new ChaseAudioContainer.Category { name = "Pickup", clips = new[] { ChaseClip("pickup") } });
		});
		var ui = Obj("UI Root");
		var gui = Obj("DialogueGUI", ui.transform);
		Add<DialogueGUI>(gui, g => g.label = Add<UILabel>(Obj("Label", gui.transform)));

		// The hint starts inactive. The progress manager holds it and waits 2 seconds before a
		// restart.
		var hint = Obj("Hint", null, 0f, 0f);
		hint.SetActive(false);
		Add<ChaseHint>(hint, h => { h.touchHint = Obj("TouchHint", hint.transform); h.mouseHint = Obj("MouseHint", hint.transform); });
		Add<ChaseProgressManager>(managers, p => { p.hint = hint; p.restartDelay = 2f; });

		// On the x axis the ghost starts at -8 behind Bertram at -4, and Gavin runs ahead at 4.
		var ghostObj = ChaseBody("Ghost", null, -8f, 0f, "Ghost", false);
		var gavin = ChaseBody("Gavin", null, 4f, 0f, "Fleeing", false);
		ChaseMover(gavin);
		Add<ChaseFleeingCharacterController>(gavin);

		var bertram = Obj("Bertram", null, -4f, 0f);
		bertram.tag = "Player";
		Add<BoxCollider2D>(bertram, b => b.size = Vector2.one);
		// Run is the sprite shown at first. Fail and Crashed are hidden below, while Hit stays
		// active.
		GameObject run = Obj("Run", bertram.transform), fail = Obj("Fail", bertram.transform), hit = Obj("Hit", bertram.transform), crashed = Obj("Crashed", bertram.transform);
		foreach (var s in new[] { run, fail, hit, crashed }) AddSprite(s);
		fail.SetActive(false);
		crashed.SetActive(false);
		// Bertram's one mover is shared by keyboard input, both side triggers and ChaseWatch.
		var mover = ChaseMover(bertram);
		Add<ChaseKeyboardInput>(bertram, k => k.mover = mover);
		var laneSound = Sound(bertram, "lane_switch");
		Add<ChaseOnLaneSwitchPlaySound>(bertram, p => p.soundToTrigger = laneSound);
		Add<ChaseObstacleCollision>(bertram);
		Add<ChasePickup>(bertram);
		Add<ChaseDisableColliderOnCollision>(bertram);
		var gavinLines = ChaseLines(gavin, "Gavin");
		Add<ChaseDialogueOnCollision>(bertram, d => { d.dominantDialogueContainer = ChaseLines(bertram, "Bertram"); d.otherDialogueContainer = gavinLines; });
		// The dodge points lie on the x axis: failure pulls Bertram back to -6, success forward to
		// -2, and a failed chase to -8, the ghost's start.
		Add<ChaseDodgeHandler>(bertram, d => { d.failedPoint = new Vector3(-6f, 0f, 0f); d.successPoint = new Vector3(-2f, 0f, 0f); d.chaseFailedPoint = new Vector3(-8f, 0f, 0f); });
		Add<ChaseChangeSpriteOnFailure>(bertram, c => { c.runSprite = run; c.failSprite = fail; c.hitSpriteToDisplace = hit; });
		Add<ChaseOnTriggerChangeSprite>(bertram, c => { c.spriteToDisable = run; c.spriteToEnable = crashed; });
		Add<ChaseEndChase>(bertram, e => { e.sceneToGoTo = ChaseNext; e.tagToTriggerAnimationsOn = new[] { "Fleeing" }; });
		if (ghost)
		{
			// The ghost variant's curve falls linearly from 1 to 0.25 over 2 time units. Movers
			// tagged Fleeing speed up and those tagged Player slow down.
			Add<ChaseGhostSceneFailure>(managers, g => { g.speedDecrease = AnimationCurve.Linear(0f, 1f, 2f, 0.25f); g.tagsOfmoversToSpeedUp = new[] { "Fleeing" }; g.tagsOfmoversSpeedSlowDown = new[] { "Player" }; });
			Add<ChaseGotoNextSceneOnSuccess>(managers, g => g.levelToLoad = ChaseNext);
		}

		// Upper and lower halves of the screen, clicked or tapped to change lane.
		foreach (var side in new[] { ("UpperSide", 2.75f, 0), ("LowerSide", -2.75f, 2) })
		{
			// Each tuple is a name, a y and a lane. The 20 by 4.5 boxes centred at ±2.75 span 0.5
			// to 5 and -0.5 to -5, sending a click to lane 0 or lane 2 and leaving the middle band
			// free.
			var go = Obj(side.Item1, null, 0f, side.Item2);
			Add<BoxCollider2D>(go, b => { b.size = new Vector2(20f, 4.5f); b.isTrigger = true; });
			Add<ChaseClickTrigger>(go, t => { t.mover = mover; t.laneIndex = side.Item3; });
		}

		// The easy wave has a crate in the middle lane at x 0, a cart in the lower lane at x 4
		// moving at speed 2, an apple in the upper lane, and a marker sending Gavin down.
		var waves = new List<GameObject>
		{
			ChaseWave("WaveEasy", w => { ChaseObstacle(w, 0f, 1); ChaseObstacle(w, 4f, 2, 2f); ChasePickupAt(w, 0f, 0); ChaseMarker(w, ChaseFleeingDirection.Direction.Down); }),
		};
		// The end wave is added last and holds the oranges, a 1 by 6 trigger spanning every lane.
		waves.Add(ChaseWave("WaveEnd", w =>
		{
			var oranges = Obj("Oranges", w, 0f, 0f);
			oranges.tag = "Oranges";
			Add<BoxCollider2D>(oranges, b => { b.size = new Vector2(1f, 6f); b.isTrigger = true; });
			AddSprite(oranges);
		}));
		// The spawner sits at x 12, right of Gavin, and spawns every 3 seconds from the waves
		// array, easy wave first.
		Add<ChaseWaveSpawner>(Obj("WaveSpawner", null, 12f, 0f), s => { s.waves = waves.ToArray(); s.spawnInterval = 3f; });
		// The watch is added last, once the mover exists.
		Add<ChaseWatch>(managers, w => w.mover = mover);
	}

	// Prints what the chase does: lane reached, spawned waves, dodges and progress, pickups, failure and success.
	class ChaseWatch : MonoBehaviour
	{
		public ChaseCharacterMover mover;
		/// <summary>
		/// Starts at -1 so that the first lane reached is always logged.
		/// </summary>
		int lane = -1;
		/// <summary>
		/// HashSet.Add returns false for a wave already seen, so each spawned clone is logged once.
		/// </summary>
		readonly HashSet<GameObject> seen = new HashSet<GameObject>();

		void Start()
		{
			// Subscribing in Start needs ChaseProgressManager.instance and ChasePickup.instance to
			// be set by then.
			var p = ChaseProgressManager.instance;
			Debug.Log("chase: progress " + p.progress + ", retries " + p.timesFailed);
			p.onDodgeSuccesful += v => Debug.Log("chase: dodge, progress " + v.ToString("0.00"));
			p.onDodgeFailed += v => Debug.Log("chase: dodge failed, progress " + v.ToString("0.00"));
			p.onChaseFailed += () => Debug.Log("chase: chase failed after " + (ChaseFailureMessage.GetMessage().timesFailed) + " tries");
			p.onChaseSuccesful += () => Debug.Log("chase: chase succeeded");
			ChasePickup.instance.onHitPickup += () => Debug.Log("chase: pickup");
		}

		void Update()
		{
			// A lane counts as reached when the mover's y is within 0.001 of the lane's y.
			// Positions during a move are skipped, and each lane change is logged once.
			for (int i = 0; i < mover.lanes.Length; i++)
				if (i != lane && Mathf.Abs(mover.transform.position.y - mover.lanes[i].position.y) < 0.001f) { lane = i; Debug.Log("chase: lane " + i); }
			// Spawned waves show up as root objects named "Wave…(Clone)".
			foreach (var root in Host.Roots())
				if (root.name.StartsWith("Wave") && root.name.EndsWith("(Clone)") && seen.Add(root)) Debug.Log("chase: " + root.name + " spawned, speed " + ChaseSpeedController.instance.speed);
		}
	}
}
