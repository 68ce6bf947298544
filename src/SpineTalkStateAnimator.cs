/*
 * Animates a talking sprite by mood. In passive mode it plays a "Passive<Mood>_E" or "_W" state on
 * a Unity Animator. During lipsync it destroys that Animator and hands the mood to the lipsync
 * animator. The Animator's controller is cached in Awake so an Animator can be added back later.
 * In the talk state the heading is applied again on every update: facing left uses a
 * "<Mood>Flipped" mouth set when there is one, and otherwise mirrors the sprite on x.
 */
using UnityEngine;

public class SpineTalkStateAnimator : CharacterStateAnimator 
{
	private DialogueMood currentMood;
	private bool currentMoodeActive;
	
	private Unigayo.Lipsync2DAnimator lipsyncAnimator;
	
	Vector3 localScale;	
	RuntimeAnimatorController controller;
	
	public override void Awake()
	{
		localScale = transform.localScale;
		
		base.Awake();
		// Cached because PlayLipsyncSequence destroys spriteAnimator, and SetMood needs the
		// controller to rebuild one.
		controller = spriteAnimator.runtimeAnimatorController;
		// Replaces the scale read from this object's transform with the sprite transform's scale.
		// OnHeadingChanged restores this value when facing right.
		localScale = spriteTransform.localScale;
		lipsyncAnimator = spriteTransform.GetComponent<Unigayo.Lipsync2DAnimator>();
	}
	
    public void SetState(bool state)
    {
        currentMoodeActive = state;
    }
	
	public override void PlayLipsyncSequence(Unigayo.LipsyncSequence sequence, float duration)
	{
		// Marks the mood active, so later SetMood(mood) calls go to the lipsync animator instead
		// of an Animator.
		currentMoodeActive = true;
		if(spriteAnimator != null)
		{
			Destroy(spriteAnimator);
		}
		lipsyncAnimator.Play(sequence, duration, currentMood.ToString());
	}
	
	public override void SetMood(DialogueMood mood)
	{
		// Keeps the current active flag.
		SetMood(mood, currentMoodeActive);
	}
	
	public override void SetMood(DialogueMood mood, bool active)
	{	
		currentMood = mood;
		currentMoodeActive = active;
		
		// For example, Happy facing left gives "PassiveHappy_W".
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
		return "TalkSprite";
	}

	public override void OnStateEnter()
	{
		characterHeading.onHeadingChanged += OnHeadingChanged;
		OnHeadingChanged();
	}
	
	public override void OnStateUpdate()
	{
		// Applies the heading again each update, not only when the heading changes.
		OnHeadingChanged();
	}
	
	public override void OnStateExit()
	{
		characterHeading.onHeadingChanged -= OnHeadingChanged;
	}
	
	private const string flipped = "Flipped";
	
	private void OnHeadingChanged()
	{
		if(characterHeading.horizontalHeading == CharacterHeading.HorizontalHeading.Right)
		{
			// Facing right restores the scale even when there is no lipsync animator or mouth set.
			spriteTransform.localScale = localScale;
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
				Vector3 scale = localScale;
				// For example, a scale of (0.5,0.5,1) becomes (-0.5,0.5,1).
				scale.x = -scale.x;
				spriteTransform.localScale = scale;
			}			
		}
	}
}
