using UnityEngine;

/// <summary>
/// Plays a spine clip on a named animator object, not necessarily the track's character.
/// </summary>
public class ConversationTimelinePlaySpineAnimationEvent : ConversationTimelineEvent
{
	public string spineAnimator;
	SpineBodyAnimator spineBodyAnimator;
	public string clipToPlay;	// The animation uinity clip to play on the object
	
	// What part of character should be animated
	public PartsToAnimate partsToAnimate;
	public enum PartsToAnimate  // enum for the different parts: full, torso, legs
	{
		all,
		torso,
		legs,
	};
	int animLayer;
	
	public bool loop;	// is the animation looping?
    public bool cacheThisAnimation = false;

	// The length in seconds the anmation is going to play
	public float length = 3;

    public override float duration { get { return length; } }
	
	public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
	{
        // Layer numbers: all 0, legs 1, torso 2; the enum order differs from these numbers.
        if (partsToAnimate == PartsToAnimate.all)	// This means all
        {
            animLayer = 0;
        }
        if (partsToAnimate == PartsToAnimate.legs)
        {
            animLayer = 1;
        }
        if (partsToAnimate == PartsToAnimate.torso)
        {
            animLayer = 2;
        }

        spineBodyAnimator = GameObject.Find(spineAnimator).GetComponent<SpineBodyAnimator>();

        if (spineBodyAnimator.GetComponentInParent<IdleStateAnimator>())
        {
            IdleStateAnimator idleStateAnimator = spineBodyAnimator.GetComponentInParent<IdleStateAnimator>();
            // Random idles are paused so they do not override the clip just started.
            if (idleStateAnimator.usingRandomIdle)
            {
                idleStateAnimator.canAnimateIdle = false;
            }
        }

		spineBodyAnimator.animateCharacter(animLayer, clipToPlay, loop);

        // Caching stores the clip on the animator as its current animation.
        if (cacheThisAnimation)
        {
            spineBodyAnimator.UpdateCachedAnim(clipToPlay);
        }

        base.Execute(characterName, onDoneCallbackEvent);
	}
}
