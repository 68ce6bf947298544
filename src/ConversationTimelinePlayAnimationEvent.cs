using UnityEngine;

/// <summary>
/// This event plays a spritesheet animation
/// </summary>
public class ConversationTimelinePlayAnimationEvent : ConversationTimelineEvent
{
	// The name of the gameobject the animation is on
	public string spriteName;

	// The animation uinity clip to play on the object
	public AnimationClip clipToPlay;

	// is the animation looping?
	public bool loop;

    // The length in seconds the anmation is going to play
    public float length = 3;

    public override float duration { get { return length; } }

    // Finds the object, gets the sprite animator, starts the animation
    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
        SpriteAnimator animator = GameObject.Find(spriteName).GetComponent<SpriteAnimator>();	// Get the sprite animator
        // The clip is played by name, so the animator on the object must hold that clip.
        animator.Play(clipToPlay.name, duration, loop, 0);		// Play the animation

        base.Execute(characterName, onDoneCallbackEvent);
    }
}
