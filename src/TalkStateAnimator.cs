/*
 * Animates a talking head under the "Head" child by mood, starting from a mood chosen in the
 * inspector. Passive moods play "Passive<Mood>_E" or "_W" on a Unity Animator. PlayLipsyncSequence
 * destroys that Animator and drives the lipsync animator instead, and SetMood with active false
 * adds an Animator back using the controller cached in Awake. While talking, the heading is
 * applied again on each update, switching to a "<Mood>Flipped" mouth set when facing left if one
 * exists.
 */
using UnityEngine;

public class TalkStateAnimator : CharacterStateAnimator 
{
	/// <summary>
	/// Inspector choice read once by checkMood at the end of Awake.
	/// </summary>
	public startMood startingMood;
	private DialogueMood currentMood;
	private bool currentMoodeActive;
	[HideInInspector]
	public string currentMoodString;
	
	private Unigayo.Lipsync2DAnimator lipsyncAnimator;
	
	Vector3 localScale;
	Transform headTransform;
	Vector3 cachedHeadScale;
	RuntimeAnimatorController controller;
	
	public override void Awake()
	{
		localScale = transform.localScale;
		
		base.Awake();
		headTransform = transform.Find("Head").GetComponent<Transform>();
		// Head scale saved so facing right can restore it.
		cachedHeadScale = headTransform.localScale;
		controller = spriteAnimator.runtimeAnimatorController;
		localScale = spriteTransform.localScale;
		lipsyncAnimator = spriteTransform.GetComponent<Unigayo.Lipsync2DAnimator>();
		// Runs last because SetMood, with the mood still inactive, calls lipsyncAnimator.Stop and
		// uses spriteAnimator and controller, so all three must be set first.
		checkMood();
	}
	
	/// <summary>
	/// Only Thinking, Neutral and Angry are acted on. Any other start mood leaves the mood and
	/// animation unchanged here.
	/// </summary>
	public void checkMood()
	{
		if(startingMood == startMood.Thinking)
		{
			SetMood(DialogueMood.Thinking);
		}
		if(startingMood == startMood.Neutral)
		{
			SetMood(DialogueMood.Neutral);
		}
		if(startingMood == startMood.Angry)
		{
			SetMood(DialogueMood.Angry);
		}
	}
	
	public void SetState(bool state)
	{
		currentMoodeActive = state;
	}
	
	public override void PlayLipsyncSequence(Unigayo.LipsyncSequence sequence, float duration)
	{
		// Marks the mood active, so later SetMood(mood) calls go to the lipsync animator.
		currentMoodeActive = true;
		if(spriteAnimator != null)
		{
			Destroy(spriteAnimator);
		}
		lipsyncAnimator.Play(sequence, duration, currentMood.ToString());
	}
	
	public override void SetMood(DialogueMood mood)
	{
		SetMood(mood, currentMoodeActive);
	}
	
	public override void SetMood(DialogueMood mood, bool active)
	{	
		currentMood = mood;
		currentMoodeActive = active;
		// Public copy of the mood name, kept up to date on every SetMood.
		currentMoodString = currentMood.ToString();
		
		string stateName = "Passive";
		stateName += mood.ToString();
		string direction = (characterHeading.horizontalHeading == CharacterHeading.HorizontalHeading.Right ? "E" : "W");
		stateName += "_" + direction;
		currentAnimationStateName = stateName;
		
		if(!active)
		{
			lipsyncAnimator.Stop();
			if(spriteAnimator == null)
			{
				// Adds a new Animator if an earlier lipsync destroyed the old one.
				spriteAnimator = spriteTransform.gameObject.AddComponent<Animator>();
			}
			spriteAnimator.runtimeAnimatorController = controller;
			spriteAnimator.Play(stateName);
		}
		else
		{
			lipsyncAnimator.SetMood(currentMood.ToString());
		}
	}
	
	protected override string GetSpritePath()
	{
		return "Head/TalkSprite";
	}

	public override void OnStateEnter()
	{
		characterHeading.onHeadingChanged += OnHeadingChanged;
		OnHeadingChanged();
	}
	
	public override void OnStateUpdate()
	{
		OnHeadingChanged();
	}
	
	public override void OnStateExit()
	{
		characterHeading.onHeadingChanged -= OnHeadingChanged;
	}
	
	private const string flipped = "Flipped";
	
	private void OnHeadingChanged()
	{
		// Facing left never changes the head's scale, and without a flipped mouth set the plain
		// mood is used. Facing right restores the cached head scale even when no mouth set exists.
		if(characterHeading.horizontalHeading == CharacterHeading.HorizontalHeading.Right)
		{
			headTransform.localScale = cachedHeadScale;
			if(lipsyncAnimator == null || lipsyncAnimator.mouthSet == null)
			{
				return;
			}
			lipsyncAnimator.SetMood(currentMood.ToString());
		}
		else
		{
			if(lipsyncAnimator == null || lipsyncAnimator.mouthSet == null)
			{
				return;
			}
			
			string newMood = currentMood.ToString() + flipped;
			if(lipsyncAnimator.mouthSet.HasMood(newMood))
			{
				lipsyncAnimator.SetMood(newMood);
			}
			else
			{
				lipsyncAnimator.SetMood(currentMood.ToString());
			}
		}
	}
	
	/// <summary>
	/// Start moods offered in the inspector; checkMood acts on three of them.
	/// </summary>
	public enum startMood
	{
		Neutral = 0,
		Thinking = 1,
		Happy = 2,
		Excited = 3,
		Intrigued = 4,
		Relieved = 5,
		Sad = 6,
		Confused = 7,
		Scared = 8,
		Suspicious = 9,
		Angry = 10
	}
}
