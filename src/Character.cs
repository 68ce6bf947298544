/*
 * Controls a scene character's visibility, carry state and saved position, and gives quick access
 * to its sibling components. Hiding never deactivates the object: it moves the transform by
 * disabledPosition, and both SetActive and the hide-token counter store the position to come back
 * to in lastActivePosition. Start applies the visible flag after base.Start. DeserialiseTokens
 * reads five fields in the same order GetSerialisedString writes them, and rebuilds the
 * carried-object sprite and carry animation. RunDialogue hands a speak action to the state
 * machine.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Text;

public class Character : SerialisationBehaviour
{
	[HideInInspector]
    public Spine.Unity.SkeletonAnimation characterSkeleton;

    [HideInInspector]
    public MeshStateHandler meshStateHandler;
    
    public string carrySpriteKey;
    public bool isCarrying;
    public Color dialogueColor = Color.white;
    [Range(0, 1)]public float dialogueVolume = 1;
    public float carrySpriteScale = 2;
    
    public bool visible = true;


    public Character()
    {
    }

    



    /// <summary>
    /// Position to return to when the character is shown again. Both hiding paths and
    /// deserialisation write it, and showing reads it.
    /// </summary>
    public Vector3 lastActivePosition { get; set; }
    
    /// <summary>
    /// Hiding adds this offset of 1000 units along +z. For example, a character at (3,2,0) moves to
    /// (3,2,1000) until it is restored from lastActivePosition.
    /// </summary>
    Vector3 disabledPosition = Vector3.forward * 1000;
    
    void Awake()
	{
		characterSkeleton = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
		meshStateHandler = GetComponentInChildren<MeshStateHandler>();
		setMeshState();
	}
	
    /// <summary>
    /// Counts open hide requests. RuntimeVisible is true only while no token is held.
    /// </summary>
    TokenCounter hideCounter = new TokenCounter();
    public bool RuntimeVisible
    {
        get
        {
            return hideCounter.Empty;
        }
    }
    /// <summary>
    /// Only the first token saves the position and moves the character. Later tokens only raise the
    /// count, so nested hides never push it further away. The caller must pass the returned token
    /// back to RemoveHideToken.
    /// </summary>
    public TokenCounter.Token AddHideToken()
    {
        if (hideCounter.Empty)
        {
            lastActivePosition = transform.position;
            transform.position = transform.position + disabledPosition;
        }
        return hideCounter.AddToken();
    }

    /// <summary>
    /// The position is restored only when the last token goes. With two tokens out, removing one
    /// leaves the character hidden.
    /// </summary>
    public void RemoveHideToken(TokenCounter.Token token)
    {
        hideCounter.RemoveToken(token);
        if (hideCounter.Empty)
        {
            transform.position = lastActivePosition;
        }
    }



    public void setMeshState()
	{
		if(meshStateHandler != null)
		{
			meshStateHandler.SetState(visible);
		}
	}
	
    /// <summary>
    /// The early return stops a repeated call from saving the already-moved position as
    /// lastActivePosition and adding the offset a second time.
    /// </summary>
    public void SetActive(bool state)
    {
        if (visible == state)
        {
            return;
        }

        visible = state;
		setMeshState();
		
		if(characterSkeleton != null)
		{
			characterSkeleton.enabled = state;
		}
        if (state)
        {
            transform.position = lastActivePosition;
        }
        else
        {
            lastActivePosition = transform.position;
            transform.position = transform.position + disabledPosition;
        }
    }

    /// <summary>
    /// These accessors call GetComponent on every read, so each use looks the component up again.
    /// </summary>
    public CharacterStateMachine stateMachine
    {
        get
        {
            return GetComponent<CharacterStateMachine>();
        }
    }

    public CharacterMover mover
    {
        get
        {
            return GetComponent<CharacterMover>();
        }
    }

    public CharacterPerspectiveHandler perspectiveHandler
    {
        get
        {
            return GetComponent<CharacterPerspectiveHandler>();
        }
    }

    public CharacterAnimationController animationController
    {
        get
        {
            return GetComponent<CharacterAnimationController>();
        }
    }

    /// <summary>
    /// Returns a TalkStateAnimator if there is one, otherwise a SpineTalkStateAnimator. Both derive
    /// from CharacterStateAnimator.
    /// </summary>
    public CharacterStateAnimator talkStateAnimator
    {
        get
        {
            return GetComponent<TalkStateAnimator>() ?? (CharacterStateAnimator)GetComponent<SpineTalkStateAnimator>();
        }
    }

    public CharacterHeading characterHeading
    {
        get
        {
            return GetComponent<CharacterHeading>();
        }
    }

    /// <summary>
    /// The request goes through the state machine, so it is refused when a non-interruptable action
    /// is running. RunAction's false result is dropped here.
    /// </summary>
    public void RunDialogue(Dialogue dialogue)
    {
        var speakAction = new SpeakCharacterAction(this, dialogue);
        stateMachine.RunAction(speakAction);
    }

    /// <summary>
    /// The position is taken from the transform before base.Start runs. The visible flag then
    /// decides whether the skeleton and mesh are on, and whether the character stands there or is
    /// moved by disabledPosition.
    /// </summary>
    public override void Start()
    {
        lastActivePosition = transform.position;
        base.Start();

        if(visible)
        {
			if(characterSkeleton != null)
			{
				characterSkeleton.enabled = true;
			}
			if(meshStateHandler != null)
			{
				meshStateHandler.SetState(true);
			}
            transform.position = lastActivePosition;
        }
        else
        {
            transform.position = lastActivePosition + disabledPosition;
			if(characterSkeleton != null)
			{
				characterSkeleton.enabled = false;
			}
			if(meshStateHandler != null)
			{
				meshStateHandler.SetState(false);
			}
        }
    }


    /// <summary>
    /// Tokens come in the write order: visible, isCarrying, lastActivePosition, carrySpriteKey,
    /// carrySpriteScale. Carry visuals are set up only when the key is non-empty and isCarrying is
    /// true.
    /// </summary>
    protected override void DeserialiseTokens(string[] tokens)
    {
        visible = SerialisationUtility.DeserialiseBool(tokens[0]);
        isCarrying = SerialisationUtility.DeserialiseBool(tokens[1]);
        lastActivePosition = SerialisationUtility.DeserialiseVector3(tokens[2]);
        
        carrySpriteKey = tokens[3];
        carrySpriteScale = SerialisationUtility.DeserialiseFloat(tokens[4]);
        
        if (carrySpriteKey.Length > 0 && isCarrying)
        {
            var spriteRenderer = transform.Find("CarryObject/CarryObjectSprite").GetComponent<SpriteRenderer>();
            spriteRenderer.sprite = spriteRenderer.gameObject.GetSpriteFromReferenceList(carrySpriteKey);
            if(spriteRenderer != null)
            {
                // Only x and y are scaled. For example, a carrySpriteScale of 2 gives (2,2,1).
                spriteRenderer.transform.localScale = new Vector3(carrySpriteScale, carrySpriteScale, 1);
            }

            SpriteStateHandler spriteStateHandler = spriteRenderer.GetComponent<SpriteStateHandler>();
            if(spriteStateHandler != null)
            {
                spriteStateHandler.SetState(isCarrying);
            }
            
            var spineAnim = GetComponentInChildren<SpineBodyAnimator>();
            
            // Track 1 is cleared and then loops "Carrying_E", so track 0, which the idle and walk
            // animators use, keeps playing.
            spineAnim.skeletonAnim.state.ClearTrack(1);
            spineAnim.animateCharacter(1, "Carrying_E", true);
        }
    }

    public override void GetSerialisedString(StringBuilder sb)
    {
        sb.Append(SerialisationUtility.Serialise(visible));
        sb.Append(serialisationSeparator);
        sb.Append(SerialisationUtility.Serialise(isCarrying));
        sb.Append(serialisationSeparator);
        sb.Append(SerialisationUtility.Serialise(lastActivePosition));
        sb.Append(serialisationSeparator);
        // The key is appended as it is, while the other fields go through SerialisationUtility.
        sb.Append(carrySpriteKey);
        sb.Append(serialisationSeparator);
        sb.Append(SerialisationUtility.Serialise(carrySpriteScale));
    }

    public override bool IsSingleInstance
    {
        get
        {
            return false;
        }
    }
}
