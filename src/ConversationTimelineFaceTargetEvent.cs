using UnityEngine;

/// <summary>
/// Turns the character's head or body toward a named object and, optionally, turns a target
/// character back toward it.
/// </summary>
public class ConversationTimelineFaceTargetEvent : ConversationTimelineEvent
{
	public string targetName;   // character or object that should be targeted
	Character character;
	Transform target;

	public bool head;	// if just the character's head should turn towards character or object
	public bool body;	// if body should be flipped to face character or objecyt
	public bool faceEachother;

	public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
	{
		// Found by object name, not through CharacterManager, so the object must carry exactly the
		// character's name.
		character = GameObject.Find(characterName).GetComponent<Character>();
		target = GameObject.Find(targetName).GetComponent<Transform>();

		// At equal x neither branch runs, so nothing turns.
		if (character.transform.position.x > target.transform.position.x)   // character x is greater than target x i.e. character is on right side of target
		{
			if(head == true)
			{
				character.GetComponent<CharacterHeading>().SetHeading((int)CharacterHeading.Heading.W);	// let character look left
			}
			if(body == true)
			{
				// flipBody turns the body to the current heading, so it is called only when that
				// heading looks toward the target.
				if(character.GetComponent<CharacterHeading>().horizontalHeading == CharacterHeading.HorizontalHeading.Left)
				{
					character.GetComponent<MoveStateAnimator>().flipBody();
				}
			}
		}
		if (character.transform.position.x < target.transform.position.x)   // character x is less than target x i.e. character is on left side of target
		{
			if(head == true)
			{
				character.GetComponent<CharacterHeading>().SetHeading((int)CharacterHeading.Heading.E);	// let character look right
			}
			if(body == true)
			{
				if(character.GetComponent<CharacterHeading>().horizontalHeading == CharacterHeading.HorizontalHeading.Right)
				{
					character.GetComponent<MoveStateAnimator>().flipBody();
				}
			}
		}
		// if target is also a character...
		if (faceEachother == true && target.GetComponent<Character>()) 
		{
			if (character.transform.position.x > target.transform.position.x)   // character x is greater than target x i.e. character is on right side of target
			{
				if(head == true)
				{
					target.GetComponent<CharacterHeading>().SetHeading((int)CharacterHeading.Heading.E);	// let target look right
				}
				if(body == true)
				{
					if(target.GetComponent<CharacterHeading>().horizontalHeading == CharacterHeading.HorizontalHeading.Left)
					{
						target.GetComponent<MoveStateAnimator>().flipBody();
					}
				}
			}
			if (character.transform.position.x < target.transform.position.x)   // character x is less than target x i.e. character is on left side of target
			{
				if(head == true)
				{
					target.GetComponent<CharacterHeading>().SetHeading((int)CharacterHeading.Heading.W);	// let target look left
				}
				if(body == true)
				{
					if(target.GetComponent<CharacterHeading>().horizontalHeading == CharacterHeading.HorizontalHeading.Right)
					{
						target.GetComponent<MoveStateAnimator>().flipBody();
					}
				}
			}
		}

        base.Execute(characterName, onDoneCallbackEvent);
	}
}
