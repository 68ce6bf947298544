using UnityEngine;


/// <summary>
/// Plays a spine clip on one layer of the character and remembers where it stood so an interruption
/// can put it back.
/// </summary>
public class ConversationTimelinePlayCharacterAnimationEvent : ConversationTimelineEvent
{
    string spineAnimator;
    SpineBodyAnimator spineBodyAnimator;
    public string clipToPlay;	// The animation uinity clip to play on the object
		
	// What part of character should be animated
	public PartsToAnimate partsToAnimate;
	public enum PartsToAnimate  // enum for the different parts: full, torso, legs, eyebrows, pupils
	{
		all,
		torso,
		legs,
        eyebrows,
        pupils
	};
	int animLayer;
	
	public bool loop;	// is the animation looping?
	
    // The length in seconds the anmation is going to play
    public float length = 3;
	
	Character character;

    public override float duration { get { return length; } }
	 
	string cachedName;
	TokenCounter.Token characterHideToken;
	
	// Finds the object, gets the skeleton animator, starts the animation
    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
		// The animator is found through the object named like the character; the position comes
		// through CharacterManager.
		spineBodyAnimator = GameObject.Find(characterName).GetComponentInChildren<SpineBodyAnimator>();
		
		cachedName = characterName;

        Character character = CharacterManager.instance.GetCharacter(characterName);
        // Saved so OnConversationInterupted can teleport the character back.
        characterStartPosition = character.transform.GetPosition2D();

		// Layer numbers: all 0, legs 1, torso 2, eyebrows 3, pupils 4; the enum order differs from
		// these numbers.
		if(partsToAnimate == PartsToAnimate.all)	// This means all
		{
			animLayer = 0;
		}
		if(partsToAnimate == PartsToAnimate.legs)
		{
			animLayer = 1;
		}
		if(partsToAnimate == PartsToAnimate.torso)
		{
			animLayer = 2;
		}
        if (partsToAnimate == PartsToAnimate.eyebrows)
        {
            animLayer = 3;
        }
        if (partsToAnimate == PartsToAnimate.pupils)
        {
            animLayer = 4;
        }

        spineBodyAnimator.animateCharacter(animLayer, clipToPlay, loop);
        spineBodyAnimator.skeletonAnim.state.Complete += OnSpineComplete;
    }

	// The first completion of the clip's layer ends the event.
	void OnSpineComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		if (trackIndex != animLayer)
			return;
		state.Complete -= OnSpineComplete;
		OnAnimationEnded();
	}

    public override void OnConversationInterupted(string characterName)
    {
        Character character = CharacterManager.instance.GetCharacter(characterName);
        character.mover.Teleport(characterStartPosition);
    }

	/// <summary>
	/// Releases the hide token, then either teleports the character and reports done after the
	/// move, or reports done at once.
	/// </summary>
	void OnAnimationEnded()
	{
		running = false;
		
		character = CharacterManager.instance.GetCharacter(cachedName);		
		// This event takes no hide token; removing none would still move the character back to
		// lastActivePosition.
		if (characterHideToken != null)
			character.RemoveHideToken(characterHideToken);	
		
		if(teleportCharacterAfter)
		{
			TeleportCharacterAction teleportCharacter = new TeleportCharacterAction(character, teleportDestination);
			teleportCharacter.onDoneEvent += AfterTeleport;
			character.stateMachine.RunAction(teleportCharacter);
		}
		else
			base.Execute(cachedName, onDoneCallbackEvent);
	}
	
	void AfterTeleport()
	{
		base.Execute(cachedName, onDoneCallbackEvent);
	}

    bool running;

	public bool teleportCharacterAfter;
	public Vector2 teleportDestination;
    Vector2 characterStartPosition;
}
