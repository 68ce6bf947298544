using UnityEngine;

/// <summary>
/// This event changes the mood of a character in the conversation
/// </summary>
public class ConversationTimelineChangeMoodEvent : ConversationTimelineEvent
{
    string moodString;
    public bool body;
    public DialogueMood mood = DialogueMood.Neutral;

    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
        // Expects the character to exist; a missing one throws at the component lookup.
        Character character = CharacterManager.instance.GetCharacter(characterName);

        // The body animation is picked by the mood's enum name, so spine clips must be named after
        // the moods.
        moodString = mood.ToString();

        // Changes the face mood animation
        character.talkStateAnimator.SetMood(mood);

        // Changes the body mood animation
        if (body == true)
        {
            // Layer 0 is the whole-body layer, as in the character animation events.
            character.GetComponentInChildren<SpineBodyAnimator>().animateCharacter(0, moodString, true);
        }
    }
}
