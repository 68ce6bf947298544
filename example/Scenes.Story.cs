// The story scene: Bertram and Gavin (sprite characters with a Spine body), Robot (a Spine character), a floor to tap,
// a scale zone, a speak interaction, and a story chain: dialogue, conversation, heading, conditional dialogue, input state.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// No body is given here. If no part of Scenes implements it, the call in BuildStory does
	/// nothing.
	/// </summary>
	static partial void AddInventory();

	static partial void RegisterStory()
	{
		Host.RegisterScene(Story, BuildStory);
	}

	/// <summary>
	/// The position is set after parenting, so x and y are local to the parent when there is one
	/// and world coordinates when there is none. z is always 0.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	/// <summary>
	/// set runs after AddComponent. On an active object, Awake and OnEnable have already run before
	/// set assigns fields, which is why Character builds its object while inactive.
	/// </summary>
	static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		var c = go.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}

	/// <summary>
	/// The list is cleared first so the dialogue holds only the given keys. Each sentence lasts 2
	/// s. A key ending in "!" is Happy, otherwise Neutral: "Story_Intro2!" is Happy and
	/// "Story_Intro" is Neutral. The "!" stays in the key.
	/// </summary>
	static Dialogue Say(params string[] keys)
	{
		var d = new Dialogue();
		d.sentences.Clear();
		foreach (var k in keys) d.sentences.Add(new Dialogue.Sentence { localisationKey = k, duration = 2f, mood = k.EndsWith("!") ? DialogueMood.Happy : DialogueMood.Neutral });
		return d;
	}

	/// <summary>
	/// Timeline events are ScriptableObject instances, created with CreateInstance rather than new.
	/// </summary>
	static T Ev<T>(float start, Action<T> set = null) where T : ConversationTimelineEvent
	{
		var e = ScriptableObject.CreateInstance<T>();
		e.startTime = start;
		if (set != null) set(e);
		return e;
	}

	static ConversationTimeline Track(string character, params ConversationTimelineEvent[] events)
	{
		var t = ScriptableObject.CreateInstance<ConversationTimeline>();
		t.characterName = character;
		t.events.AddRange(events);
		return t;
	}

	static void AddSprite(GameObject go)
	{
		Add<SpriteRenderer>(go, r => r.sprite = Blank(8, 8));
		Add<Animator>(go, a => a.runtimeAnimatorController = new RuntimeAnimatorController());
	}

	/// <summary>
	/// Clips named in footstepClips get length 1 and four timed events, two of them named footstep.
	/// Every other clip gets length 2 and no events.
	/// </summary>
	static Spine.Unity.SkeletonDataAsset Skeleton(string[] clips, params string[] footstepClips)
	{
		var data = new Spine.SkeletonData();
		foreach (var c in clips)
			if (Array.IndexOf(footstepClips, c) >= 0) data.AddAnimation(c, 1f, (0.25f, "footstep"), (0.75f, "footstep"), (0.5f, "SpineHead"), (0.9f, "UnityHead"));
			else data.AddAnimation(c, 2f);
		var asset = ScriptableObject.CreateInstance<Spine.Unity.SkeletonDataAsset>();
		asset.skeletonData = data;
		return asset;
	}

	static readonly string[] moods = Enum.GetNames(typeof(DialogueMood));

	/// <summary>
	/// The clip count is 24 direction clips, plus 4 per mood, plus 12 activity clips, plus 5 single
	/// names. Mood clips read like "PassiveHappy_E", "Happy" and "TalkHappy".
	/// </summary>
	static string[] BodyClips()
	{
		var clips = new List<string>();
		foreach (var dir in new[] { "N", "NE", "E", "S", "SE", "W", "NW", "SW" }) { clips.Add("Walk_" + dir); clips.Add("Run_" + dir); clips.Add("Idle_" + dir); }
		foreach (var m in moods) { clips.Add("Passive" + m + "_E"); clips.Add("Passive" + m + "_W"); clips.Add(m); clips.Add("Talk" + m); }
		foreach (var side in new[] { "_E", "_W" }) for (int i = 0; i < 3; i++) { clips.Add("Low_activity_state_" + i + side); clips.Add("High_activity_state_" + i + side); }
		clips.AddRange(new[] { "Idle", "Talk", "Walk", "Carrying_E", "neutral" });
		return clips.ToArray();
	}

	/// <summary>
	/// The sound has a single 0.2 s clip named after the argument.
	/// </summary>
	static SoundSource Sound(GameObject go, string clip)
	{
		return Add<SoundSource>(go, s => s.clips = new[] { new AudioClip { name = clip, length = 0.2f } });
	}

	// A character object inactive while its parts are added, so its components wake together.
	static GameObject Character(string name, float x, float y, bool spine)
	{
		// There is no parent, so x and y are world coordinates.
		var go = Obj(name, null, x, y);
		go.SetActive(false);
		var clips = BodyClips();
		if (spine)
		{
			var body = Obj("CharacterBody", go.transform);
			// The body and head skeletons share the clip list. Only the body's Walk_E and Walk_W
			// carry footstep events.
			Spine.Unity.SkeletonAnimation.AddToGameObject(body, Skeleton(clips, "Walk_E", "Walk_W"));
			Add<SpineBodyAnimator>(body);
			var head = Obj("CharacterHead", go.transform, 0f, 1f);
			Spine.Unity.SkeletonAnimation.AddToGameObject(head, Skeleton(clips));
			Add<SpineBodyAnimator>(head);
			foreach (var s in new[] { "IdleSprite", "WalkSprite", "TalkSprite" }) AddSprite(Obj(s, go.transform));
			// Find takes the direct child by name, here the TalkSprite made on the line before.
			Add<Unigayo.Lipsync2DAnimator>(go.transform.Find("TalkSprite").gameObject);
		}
		else
		{
			foreach (var s in new[] { "IdleSprite", "WalkSprite" }) AddSprite(Obj(s, go.transform));
			var body = Obj("Body", go.transform);
			// This body gets footstep events on six clips, running included.
			Spine.Unity.SkeletonAnimation.AddToGameObject(body, Skeleton(clips, "Walk_E", "Walk_W", "Walk_N", "Walk_S", "Run_E", "Run_W"));
			Add<SpineBodyAnimator>(body);
			var head = Obj("Head", go.transform, 0f, 1f);
			Add<FrontBackHead>(head, h => { h.frontHead = Obj("Front", head.transform); h.quarterHead = Obj("Quarter", head.transform); h.backHead = Obj("Back", head.transform); });
			var talk = Obj("TalkSprite", head.transform);
			AddSprite(talk);
			Add<Unigayo.Lipsync2DAnimator>(talk);
		}
		var foot = Obj("FootCollider", go.transform);
		foot.tag = "FootCollider";
		// The trigger is 10 deep, like the scale zone and the follow triggers that also sit at z
		// 0, so they overlap along z.
		Add<BoxCollider>(foot, b => { b.size = new Vector3(0.2f, 0.2f, 10f); b.isTrigger = true; });
		// The guids come from the name. Two characters with the same name would share both guids.
		Add<Character>(go, c => c.serialisationGuid = name);
		Add<CharacterStateMachine>(go);
		Add<CharacterHeading>(go, h => h.serialisationGuid = name + "Heading");
		Add<CharacterMover>(go);
		Add<CharacterPerspectiveHandler>(go);
		Add<CharacterPerspectivePositioner>(go);
		if (spine)
		{
			Add<SpineIdleStateAnimator>(go);
			Add<SpineWalkStateAnimator>(go);
			Add<SpineTalkStateAnimator>(go);
			// The footstep event is read from CharacterBody's skeleton only. It plays robot_step
			// from a SoundSource on the root.
			Add<SpineEventPlaySound>(go, p => { p.skelAnim = go.transform.Find("CharacterBody").GetComponent<Spine.Unity.SkeletonAnimation>(); p.SoundEvents = new[] { new SpineEventPlaySound.SpineEvent { eventName = "footstep", soundSource = Sound(go, "robot_step") } }; });
		}
		else
		{
			// Idle picks at random between Idle_E and Low_activity_state_1_E. Happy reuses the
			// same array.
			Add<IdleStateAnimator>(go, i => { i.usingRandomIdle = true; i.Neutral = new[] { new IdleStateAnimator.IdleAnim { Name = "Idle_E", Length = 2f }, new IdleStateAnimator.IdleAnim { Name = "Low_activity_state_1_E", Length = 2f } }; i.Happy = i.Neutral; });
			Add<MoveStateAnimator>(go);
			Add<TalkStateAnimator>(go);
			Sound(go, "footstep");
			// In this branch the root holds just this one SoundSource, so GetComponent finds the
			// footstep sound.
			Add<SpineEventFootstep>(go, f => f.footstepSource = go.GetComponent<SoundSource>());
			// Bertram's sprite walk clip, the default state of WalkSprite's Animator (so it plays all along, as nothing switches it), sends PlayFootstep halfway through.
			if (name == "Bertram")
			{
				var walk = go.transform.Find("WalkSprite").gameObject;
				walk.GetComponent<Animator>().runtimeAnimatorController.animationClips = new[] { new AnimationClip { name = "Walk_sprite", events = new[] { new AnimationEvent { time = 0.5f, functionName = "PlayFootstep" } } } };
				// Bertram's sprite step has its own sound, on a child of WalkSprite, separate from
				// the root's footstep.
				Add<FootstepContainer>(walk, f => f.footstepSource = Sound(Obj("FootstepSound", walk.transform), "sprite_step"));
			}
			Add<SpineEventHeadSwap>(go);
		}
		// Activating the object last wakes all of its components together, after every field is
		// set.
		go.SetActive(true);
		return go;
	}

	static void BuildStory()
	{
		Core();
		var cam = Obj("Main Camera", null, 0f, 0f);
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		// The orthographic size of 5 shows 10 world units vertically.
		Add<Camera>(cam, c => { c.orthographic = true; c.orthographicSize = 5f; });
		// CameraZoomer is added after the size is set. Its Awake takes 5 as the size for zoom 1.
		Add<CameraZoomer>(cam);
		Add<CameraPanner>(cam);

		var managers = Obj("Managers");
		Add<TouchManager>(managers);
		Add<CharacterManager>(Obj("CharacterManager"));
		Add<TokenManager>(managers);
		Add<MusicController>(managers, m => m.moods.Add(new MusicController.Mood { name = "Calm", clip = new AudioClip { name = "calm", length = 60f } }));
		var dm = Add<DialogueManager>(managers);
		// Subtitles are switched on only when no choice has been saved, so a saved choice is kept.
		if (!PlayerPrefs.HasKey(DialogueManager.subtitlesEnabledKey)) dm.SubtitlesEnabled = true;
		Add<ConversationTimelineManager>(managers);

		BuildPauseMenu();
		var ui = Obj("UI Root");
		var gui = Obj("DialogueGUI", ui.transform);
		Add<DialogueGUI>(gui, g => g.label = Add<UILabel>(Obj("Label", gui.transform)));

		var floor = Obj("Floor");
		Add<BoxCollider2D>(floor, b => b.size = new Vector2(40f, 20f));
		Add<TouchWall>(floor);

		var zone = Obj("ScaleZone", null, 0f, -1f);
		// 3D trigger only: the zone meets the characters' foot colliders (its Reset's Collider2D is editor-only).
		Add<BoxCollider>(zone, b => { b.size = new Vector3(40f, 8f, 10f); b.isTrigger = true; });
		// The box is centred at y -1 and is 8 high, so it spans y -5 to 3. That matches nearPoint
		// and farPoint, where the scale goes from 1 near to 0.5 far.
		Add<CharacterScaleZone>(zone, z => { z.farPoint = new Vector2(0f, 3f); z.nearPoint = new Vector2(0f, -5f); z.farScale = 0.5f; z.nearScale = 1f; z.verticalSpeedModifier = 0.5f; });

		var bertram = Character("Bertram", 0f, -2f, false);
		var gavin = Character("Gavin", 3f, -2f, false);
		Character("Robot", 8f, -2f, true);
		// GameObject.Find works here because both characters are already active. Each gets a
		// selectable marker 1.5 above it at z -1, with the dialogue key "Gavin_Selected" or
		// "Robot_Selected".
		foreach (var who in new[] { "Gavin", "Robot" })
		{
			var select = Obj("Select", GameObject.Find(who).transform);
			select.transform.localPosition = new Vector3(0f, 1.5f, -1f);
			Add<BoxCollider2D>(select, b => b.size = new Vector2(1f, 1f));
			Add<SelectGavinInteraction>(select, s => { s.itemName = who; s.selectDialogue = Say(who + "_Selected"); });
		}
		Add<DisableGavinInteractionWhileMoving>(gavin, d => { d.mover = gavin.GetComponent<CharacterMover>(); d.gavinInteraction = gavin.GetComponentInChildren<SelectGavinInteraction>(); });

		var sign = Obj("Sign", null, -4f, 1f);
		// Obj put the sign at z 0; this moves it to z -1, keeping x and y.
		sign.transform.position = new Vector3(-4f, 1f, -1f);
		Add<BoxCollider2D>(sign, b => b.size = new Vector2(1f, 1f));
		Add<SpeakInteraction>(sign, s => { s.dialogue = Say("Sign_Read"); s.walkToBeforeInteracting = true; s.walkDestination.destination = new Vector2(-3f, -1f); s.highlight = Interaction.Highlight.Speech; });

		var trigger = Obj("GavinFollowTrigger", null, 6f, -2f);
		Add<BoxCollider>(trigger, b => { b.size = new Vector3(1f, 2f, 10f); b.isTrigger = true; });
		// characterToMove is left at its default. The second trigger names Robot.
		Add<MoveCharacterOnTrigger>(trigger, m => m.destination = new Vector2(5f, -3f));
		trigger = Obj("RobotFollowTrigger", null, -6f, -2f);
		Add<BoxCollider>(trigger, b => { b.size = new Vector3(1f, 2f, 10f); b.isTrigger = true; });
		Add<MoveCharacterOnTrigger>(trigger, m => { m.characterToMove = "Robot"; m.destination = new Vector2(-5f, -3f); });

		var conversation = ScriptableObject.CreateInstance<Conversation>();
		// Bertram speaks and faces west with head and body at 0 s, then sets MetGavin at 1 s.
		// Gavin's line at 2 s is Happy because its key ends in "!".
		conversation.timelines.Add(Track("Bertram",
			Ev<ConversationTimelineDialogueEvent>(0f, e => e.dialogue = Say("Story_BertramHello")),
			Ev<ConversationTimelineHeadingEvent>(0f, e => { e.head = e.body = true; e.heading = CharacterHeading.Heading.W; }),
			Ev<ConversationTimelineTokenEvent>(1f, e => e.token = "MetGavin")));
		conversation.timelines.Add(Track("Gavin",
			Ev<ConversationTimelineDialogueEvent>(2f, e => e.dialogue = Say("Story_GavinHello!")),
			Ev<ConversationTimelineChangeMusicMoodEvent>(2f, e => e.mood = "Calm")));
		conversation.timelines.Add(Track("Robot", Ev<ConversationTimelineTokenEvent>(1f, e => e.token = "MetRobot"), Ev<ConversationTimelineChangeMoodEvent>(1f, e => e.mood = DialogueMood.Happy)));

		var story = Obj("Story");
		// The story stays inactive while its events are added. It is activated only after the
		// inventory and the watcher exist.
		story.SetActive(false);
		Add<StoryEventManager>(story, m => m.serialisationGuid = "StoryChain");
		Func<string, Dialogue, string, DialogueStoryEvent> dialogueEvent = (n, d, who) => Add<DialogueStoryEvent>(Obj(n, story.transform), e => { e.characterName = who; e.dialogue = d; });
		// The order of the list is the order in which the story plays.
		var chain = story.GetComponent<StoryEventManager>().events;
		chain.Add(dialogueEvent("Intro", Say("Story_Intro", "Story_Intro2!"), "Bertram"));
		chain.Add(Add<ConversationStoryEvent>(Obj("MeetGavin", story.transform), e => e.conversation = conversation));
		chain.Add(Add<ChangeHeadingStoryEvent>(Obj("FaceSouth", story.transform), e => e.heading = CharacterHeading.Heading.S));
		var trueD = dialogueEvent("KnowsGavin", Say("Story_KnowsGavin"), "Bertram");
		var falseD = dialogueEvent("StrangerGavin", Say("Story_Stranger"), "Bertram");
		// KnowsGavin and StrangerGavin are children of Story but not in the chain. Only this
		// conditional refers to them. Which one runs depends on the MetGavin token set by the
		// conversation.
		chain.Add(Add<ConditionalDialogueStoryEvent>(Obj("AskGavin", story.transform), e => { e.advanceCondition = ConditionalDialogueStoryEvent.AdvanceStoryCondition.Token; e.conditionName = "MetGavin"; e.TrueDialogue = trueD; e.FalseDialogue = falseD; }));
		// Input is freed while the GUI is left untouched.
		chain.Add(Add<ChangeInputStateStoryEvent>(Obj("FreeInput", story.transform), e => { e.state = true; e.affectsGUI = false; }));
		chain.Add(Add<AllInteractionsHighlightedStoryEvent>(Obj("FindHotspots", story.transform)));
		chain.Add(dialogueEvent("Outro", Say("Story_Outro"), "Bertram"));
		var manager = story.GetComponent<StoryEventManager>();
		manager.onStoryEnded += () => Debug.Log("story: ended");

		AddInventory();
		Add<StoryWatch>(managers, w => w.story = manager);
		story.SetActive(true);
	}

	// Prints what the story and the characters do: the story position, and each character's heading, state and stops.
	class StoryWatch : MonoBehaviour
	{
		public StoryEventManager story;
		/// <summary>
		/// Starting at -2 makes the first index the manager reports, even 0 or -1, count as a
		/// change.
		/// </summary>
		int index = -2;
		readonly Dictionary<Character, string> seen = new Dictionary<Character, string>();

		void LateUpdate()
		{
			// The story is logged only when its index moves to an event that exists.
			if (story != null && story.currentIndex != index && story.currentEvent != null)
			{
				index = story.currentIndex;
				Debug.Log("story: event " + index + " " + story.currentEvent.name + " (" + story.currentEvent.GetType().Name + ")");
			}
			foreach (var c in FindObjectsOfType<Character>())
			{
				var h = c.characterHeading;
				var a = c.animationController;
				// currentState is a private field of the animation controller, so it is read by
				// reflection. Position and scale are appended only while the character is not
				// moving, so a stop shows where it stopped.
				string state = "heading " + (h != null ? ((CharacterHeading.Heading)h.heading).ToString() : "?") + ", " + (a != null ? a.GetType().GetField("currentState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(a).ToString() : "?")
					+ (c.mover.isMoving ? "" : " at " + c.transform.GetPosition2D() + " scale " + c.transform.localScale.y.ToString("0.00"));
				string last;
				// A line is printed for a character the first time it is seen and whenever its
				// summary differs from the last one.
				if (!seen.TryGetValue(c, out last) || last != state) Debug.Log(c.name + ": " + state);
				seen[c] = state;
			}
		}
	}
}
