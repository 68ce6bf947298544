/*
 * Turns a named character's head to the chosen heading, flips its body, or both, then ends
 * straight away; fast-forward does the same.
 */
using UnityEngine;
public class ChangeHeadingStoryEvent : StoryEvent {

	public string characterName = "Bertram";
	public bool head = true;
	public bool body = true;

	public CharacterHeading.Heading heading = CharacterHeading.Heading.E;

    public override string description
    {
        get
        {
            return characterName + " - " + heading.ToString();
        }
    }

    public override void OnEventEnter() {
		Character character = CharacterManager.instance.GetCharacter(characterName);
		// The heading enum is passed to SetHeading as its int value.
		if(head)
			character.GetComponent<CharacterHeading>().SetHeading((int)heading);
		if(body)
			character.GetComponent<MoveStateAnimator>().flipBody();
		
		// Ending within the enter call means the manager enters the next event at once.
		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward() {
		OnEventEnter();
	}
}
