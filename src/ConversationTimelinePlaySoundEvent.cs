/*
 * Finds a GameObject by name, plays its SoundSource and stores the done callback through the base
 * Execute.
 */
using UnityEngine;

public class ConversationTimelinePlaySoundEvent : ConversationTimelineEvent
{
    public string soundSourceName;

    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
        GameObject.Find(soundSourceName).GetComponent<SoundSource>().PlaySound();

        base.Execute(characterName, onDoneCallbackEvent);
    }
}
