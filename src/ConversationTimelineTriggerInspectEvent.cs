/*
 * Activates the InspectPopup on a GameObject found by name when the event fires, and deactivates
 * it if the conversation is interrupted.
 */
using UnityEngine;

public class ConversationTimelineTriggerInspectEvent : ConversationTimelineEvent
{		
    public string inspectPopupName;

    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
        GameObject.Find(inspectPopupName).GetComponent<InspectPopup>().Activate();

        // The base receives the popup name instead of the character name; the base Execute only
        // stores the callback, so the name goes unused.
        base.Execute(inspectPopupName, onDoneCallbackEvent);
    }

    public override void OnConversationInterupted(string characterName)
    {
        GameObject.Find(inspectPopupName).GetComponent<InspectPopup>().Deactivate();
    }
}
