/*
 * Picks one of two dialogue events when entered, by checking either that the interactive character
 * owns a named item or that a named token is held, and runs that dialogue itself. It listens to
 * the chosen dialogue's onEventEnd, so the dialogue tells this event when it has finished instead
 * of ending the story step on its own.
 */
using UnityEngine;


public class ConditionalDialogueStoryEvent : StoryEvent {
	public DialogueStoryEvent TrueDialogue;
	public DialogueStoryEvent FalseDialogue;
	public AdvanceStoryCondition advanceCondition;
	public string conditionName;
	/// <summary>
	/// Set on enter and read again by OnEventUpdate, so updates go to the same dialogue that was
	/// started.
	/// </summary>
	bool conditionMet;

	TokenCounter.Token inputDisableToken;

    public override string description
    {
        get
        {
            return advanceCondition.ToString() + " " + conditionName;
        }
    }

	public enum AdvanceStoryCondition { Token, Item }

	/// <summary>
	/// Item: the interactive character owns the named item. Token: TokenManager holds the named token.
	/// </summary>
	public override void OnEventEnter() {
		if (advanceCondition == AdvanceStoryCondition.Item) {
            if (InventoryManager.instance.IsItemOwnedByCharacter(conditionName, CharacterManager.instance.interactiveCharacterName)) {
                conditionMet = true;
                doDialogue();
			} else {
				conditionMet = false;
				doDialogue();
			}
		} else {
			conditionMet = TokenManager.instance.HasToken(conditionName);
			doDialogue();
		}
    }

    public void doDialogue()
    {
		if (conditionMet) {
			// Removing before adding keeps a repeated enter from subscribing the handler twice,
			// which would end this event twice.
			TrueDialogue.onEventEnd -= OnDialogueEventEnded;
			TrueDialogue.onEventEnd += OnDialogueEventEnded;
			TrueDialogue.OnEventEnter();
		} else {
			FalseDialogue.onEventEnd -= OnDialogueEventEnded;
			FalseDialogue.onEventEnd += OnDialogueEventEnded;
			FalseDialogue.OnEventEnter();
		}
    }

    // Lets the chosen dialogue retry when its speaker was busy.
    public override void OnEventUpdate() {
		(conditionMet ? TrueDialogue : FalseDialogue).OnEventUpdate();
	}

    /// <summary>
    /// Fast-forward ends this event without running either dialogue.
    /// </summary>
    public override void OnFastForward() {
		manager.EndCurrentEvent(this);
	}

	void OnDialogueEventEnded() {
		EndEvent();

	}

	private void EndEvent() {
		// Detaches from both dialogues, so a later run of either one cannot end this event again.
		TrueDialogue.onEventEnd -= OnDialogueEventEnded;
		FalseDialogue.onEventEnd -= OnDialogueEventEnded;
		manager.EndCurrentEvent(this);
	}

	void Awake()
	{
		
	}
}
