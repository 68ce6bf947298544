using UnityEngine;

/// <summary>
/// Hides the character and plays a prefab animation in its place, showing it again when the clip
/// ends.
/// </summary>
public class ConversationTimelinePlayCharacterAnimationOnTheSpotEvent : ConversationTimelineEvent 
{
	public Transform animationPrefab;
	public AnimationClip clipToPlay;	// The animation uinity clip to play on the object
	
    // The length in seconds the anmation is going to play
    public float animationLength = 3;
	
	public Vector2 offset;

    public override float duration { get { return animationLength; } }

    Character character;
	string characterName;
	SpriteAnimator animationInstance;
    Transform transformInstance;
	
	TokenCounter.Token characterHideToken;

    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
		this.characterName = characterName;
		
		// spawn animation at current characters pos
        Character character = CharacterManager.instance.GetCharacter(characterName);

		transformInstance = GameObject.Instantiate(animationPrefab);
        animationInstance = transformInstance.GetComponent<SpriteAnimator>();
		if (animationInstance == null)
		{
			animationInstance = transformInstance.GetChild(0).GetComponent<SpriteAnimator>();
		}

		// The offset is scaled by the prefab's own x scale before the character's scale is copied
		// onto it.
		float size = transformInstance.transform.localScale.x;

        transformInstance.transform.position = character.transform.position + new Vector3(size * offset.x, size * offset.y, 0f);
        transformInstance.transform.localScale = character.transform.localScale;
		// Started by hand so the animator is ready before Play is called in this same frame.
		animationInstance.Start();
        
		// Hides player and get undo token so we can undo it
		characterHideToken = character.AddHideToken();
        animationInstance.GetComponent<SpriteStateHandler>().SetState(true);

        animationInstance.Play(clipToPlay.name, duration, false, 0, OnAnimationEnded);
    }

	void OnAnimationEnded()
	{
		// Gets character again and returns undo token
		character = CharacterManager.instance.GetCharacter(characterName);
		character.RemoveHideToken(characterHideToken);	
		
		// The spawned prefab is destroyed only after the character has been shown again.
		GameObject.Destroy(transformInstance.gameObject);
		base.Execute(characterName, onDoneCallbackEvent);
	}
}
