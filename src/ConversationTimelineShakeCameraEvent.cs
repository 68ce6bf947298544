/*
 * Passes the event's animation curve to the static CameraShake.Shake, then stores the done
 * callback through the base Execute.
 */
using UnityEngine;

public class ConversationTimelineShakeCameraEvent : ConversationTimelineEvent 
{
	public AnimationCurve shakeCurve;
	
    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
		CameraShake.Shake(shakeCurve);

        base.Execute(characterName, onDoneCallbackEvent);
    }
}
