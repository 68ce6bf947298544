/*
 * Finds a GameObject by name and stops its SpriteAnimator when the event fires, then stores the
 * done callback.
 */
using UnityEngine;

public class ConversationTimelineStopAnimationEvent : ConversationTimelineEvent
{
    public string gameObjectName;

    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
        GameObject.Find(gameObjectName).GetComponent<SpriteAnimator>().Stop();

        base.Execute(characterName, onDoneCallbackEvent);
    }
}
