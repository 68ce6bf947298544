using UnityEngine;

/// <summary>
/// This event changes the mood of the main conversation music
/// </summary>
public class ConversationTimelineChangeMusicMoodEvent : ConversationTimelineEvent
{
    /// <summary>
    /// Passed to the music controller as given; it must match one of the music's mood names.
    /// </summary>
    public string mood;

    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
        MusicController.playingInstance.ChangeMood(mood);

        base.Execute(characterName, onDoneCallbackEvent);
    }
}
