/*
 * Sets the timeline's character active or inactive from the active flag when the event fires.
 */
using UnityEngine;

public class ConversationTimelineSetCharacterStateEvent : ConversationTimelineEvent
{
    public bool active = true;

    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
		CharacterManager.instance.GetCharacter(characterName).SetActive(active);

        base.Execute(characterName, onDoneCallbackEvent);
    }

    /// <summary>
    /// On interruption the character is set inactive, whatever the active flag holds.
    /// </summary>
    public override void OnConversationInterupted(string characterName)
    {
        CharacterManager.instance.GetCharacter(characterName).SetActive(false);
    }
}
