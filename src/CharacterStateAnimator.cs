/*
 * Base class for the per-state animators that the animation controller switches between. It
 * declares enter, per-frame update and exit hooks, plus mood and lipsync hooks that do nothing
 * unless overridden. Awake caches the shared components and the child sprite named by
 * GetSpritePath.
 */
using UnityEngine;

public abstract class CharacterStateAnimator : MonoBehaviour
{
	protected Animator spriteAnimator;
	protected SpriteRenderer spriteRenderer;
	protected Transform spriteTransform;
	protected CharacterHeading characterHeading;
	protected CharacterAnimationController animationController;

	protected const string animStateName = "animState";

	protected string currentAnimationStateName;

	public string GetCurrentAnimationStateName()
	{
		return currentAnimationStateName;
	}

	protected abstract string GetSpritePath();
	public abstract void OnStateEnter();
	public abstract void OnStateUpdate();
	public abstract void OnStateExit();
	public virtual void SetMood(DialogueMood mood) {}
	public virtual void SetMood(DialogueMood mood, bool active) {}
	public virtual void PlayLipsyncSequence(Unigayo.LipsyncSequence sequence, float duration) {}

	/// <summary>
	/// A subclass that overrides Awake must call base.Awake, or these fields stay unset.
	/// </summary>
	public virtual void Awake()
	{
		animationController = GetComponent<CharacterAnimationController>();
		string spritePath = GetSpritePath();

		characterHeading = GetComponent<CharacterHeading>();
		// GetSpritePath is called during Awake, so it must return a fixed child name. If no such
		// child exists, spriteAnimator and spriteRenderer stay null.
		spriteTransform = transform.Find(spritePath);
		if (spriteTransform != null)
			{
			spriteAnimator = spriteTransform.GetComponent<Animator>();
			spriteRenderer = spriteTransform.GetComponent<SpriteRenderer>();
		}
	}

	public void Disable()
	{
		
	}

	public void Enable()
	{
		
	}
}
