using UnityEngine;

/// <summary>
/// This event initiates a sprite animation
/// </summary>
public class ConversationTimelineInitiateAnimationEvent : ConversationTimelineEvent
{
	// The name of the gameobject the animation is on
	public string spriteName;
	
	// The animation uinity clip to play on the object
	public AnimationClip clipToPlay;
	
	// is the animation looping?
	public bool loop;
	
	// The length in seconds the anmation is going to play
	public float length = 3;

	// Finds the object, gets the sprite animator, starts the animation
	public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
	{
        SpriteAnimator animator = GameObject.Find(spriteName).GetComponent<SpriteAnimator>();

		// The clip is played by name; the animator must hold a clip with that name.
		animator.Play(clipToPlay.name, length, loop, 0);

        base.Execute(characterName, onDoneCallbackEvent);
	}

    public override void OnConversationInterupted(string characterName)
    {
		// Finds the object, gets the sprite animator, starts the animation
        SpriteAnimator animator = GameObject.Find(spriteName).GetComponent<SpriteAnimator>();
		animator.Play(clipToPlay.name, length, loop, 0);
    }
}
