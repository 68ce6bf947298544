/*
 * Turns random idle animation on or off for the GameObject named after the timeline's character.
 * It acts only when that object has an IdleStateAnimator with usingRandomIdle set.
 */
using UnityEngine;

public class ConversationTimelineSetRandomIdleEvent : ConversationTimelineEvent
{
    public enum AffectRandomIdles
    {
        No,
        Enable,
        Disable
    };
    public AffectRandomIdles affectRandomIdles;

    private IdleStateAnimator ISA;
    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {

        ISA = GameObject.Find(characterName).GetComponent<IdleStateAnimator>();
        // No leaves canAnimateIdle untouched; Enable also calls FindNextAnim after setting it.
        if (ISA != null && ISA.usingRandomIdle == true)
        {
            if (affectRandomIdles == AffectRandomIdles.Disable)
            {
                ISA.canAnimateIdle = false;
            }
            if (affectRandomIdles == AffectRandomIdles.Enable)
            {
                ISA.canAnimateIdle = true;
                ISA.FindNextAnim();
            }
        }
        // Logs the resulting canAnimateIdle whenever the animator exists, even if nothing was
        // changed.
        if (ISA != null)
        {
            Debug.Log(ISA.canAnimateIdle);
        }

        base.Execute(characterName, onDoneCallbackEvent);
    }
}
