using UnityEngine;

/// <summary>
/// This event shows dialogue in the conversation
/// It contains a whole dialogue object with sentences
/// </summary>
[System.Serializable]
public class ConversationTimelineDialogueEvent : ConversationTimelineEvent
{
    public Dialogue dialogue;

    /// <summary>
    /// Dialogue is serialized inline and may be null on a new asset, so a default with one sentence
    /// is made.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        if (dialogue == null)
        {
            dialogue = new Dialogue();
        }
    }

    public override float duration
    {
        // Sum of sentence durations, e.g. a default one-sentence dialogue gives 4.
        get { return dialogue.duration; }
    }

	// Called when the dialogue is done (text and voice), this event gets "marked as done" and proceeds to the next event in the timeline
	void OnDialogueDone()
	{
		// Reports done through the callback stored in Execute, which moves the manager's clock to
		// this event's end.
		onDoneCallbackEvent(this);
	}

    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
        // The base call stores the callback first, since the dialogue manager may call
        // OnDialogueDone later.
        base.Execute(characterName, onDoneCallbackEvent);

        Character character = CharacterManager.instance.GetCharacter(characterName);

        DialogueManager.instance.ShowDialogue(dialogue, character, OnDialogueDone);
    }
}
