/*
 * Writes the inverse of state into DialogueManager's DialogueNotPausingGame flag, so state true
 * sets it false.
 */
using UnityEngine;

public class ConversationTimelineSetInputStateEvent : ConversationTimelineEvent
{
    public bool state = true;
    
    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
		DialogueManager.instance.DialogueNotPausingGame = !state;

        base.Execute(characterName, onDoneCallbackEvent);
    }

    /// <summary>
    /// Interruption resets the flag to false, the same result as state true.
    /// </summary>
    public override void OnConversationInterupted(string characterName)
    {
		DialogueManager.instance.DialogueNotPausingGame = false;
    }
}
