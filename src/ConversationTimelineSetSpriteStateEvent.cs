/*
 * Calls SetState on a referenced GameObject's SpriteStateHandler with the state flag, then stores
 * the done callback.
 */
using UnityEngine;

public class ConversationTimelineSetSpriteStateEvent : ConversationTimelineEvent
{
    public GameObject gameObjectName;
    public bool state = true;

    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
        gameObjectName.GetComponent<SpriteStateHandler>().SetState(state);

        base.Execute(characterName, onDoneCallbackEvent);
    }

    /// <summary>
    /// On interruption the sprite state is set back to true, regardless of the flag.
    /// </summary>
    public override void OnConversationInterupted(string characterName)
    {
        gameObjectName.GetComponent<SpriteStateHandler>().SetState(true);
    }
}
