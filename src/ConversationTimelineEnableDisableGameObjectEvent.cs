/*
 * Sets the referenced GameObject active or inactive from the enabled flag when the event fires,
 * then stores the done callback through the base Execute.
 */
using UnityEngine;

public class ConversationTimelineEnableDisableGameObjectEvent : ConversationTimelineEvent
{
	public GameObject gameObjectToEnableDisable;
	public bool enabled;

    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
		gameObjectToEnableDisable.SetActive(enabled);

        base.Execute(characterName, onDoneCallbackEvent);
    }
}
