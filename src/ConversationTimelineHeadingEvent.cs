using UnityEngine;

/// <summary>
/// This event allows you to change the heading of the character (e.g. Flipping character or making the head
/// look in a certain direction.)
/// </summary>
public class ConversationTimelineHeadingEvent : ConversationTimelineEvent
{
    public bool head;
    public bool body;

	// Heading that character/characterhead should flip to, options are: N,S,W,E,NW,NE,SW,SE
	public CharacterHeading.Heading heading = CharacterHeading.Heading.E;

    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
        Character character = CharacterManager.instance.GetCharacter(characterName);

        if (head)
        {
			character.GetComponent<CharacterHeading>().SetHeading((int)heading);
        }

        if (body)
		{
			// flipBody toggles, so the body ends up mirrored from whatever it was, not set to the
			// chosen heading.
			character.GetComponent<MoveStateAnimator>().flipBody();
		}
    }
}
