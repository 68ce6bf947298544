/*
 * When the controlled character's foot collider enters this trigger, the character named by
 * characterToMove walks to destination. "Gavin" and "Robot" move only when InventoryManager
 * reports them owned by "Bertram"; any other name moves unconditionally. With forceDestination
 * set, arriving starts a second, straight two-point path to destination.
 */
using UnityEngine;

public class MoveCharacterOnTrigger : MonoBehaviour 
{
	public Vector2 destination;
	public string characterToMove = "Gavin"; // "Gavin or "Robot"
	public bool forceDestination = true;

	void OnTriggerEnter(Collider other) 
	{
		if (other.tag == "FootCollider")
		{
			Character c = other.transform.parent.GetComponent<Character>();

			// Feet of characters the player is not currently controlling are ignored.
			if (CharacterManager.instance.interactiveCharacter == c)
			{
				if (characterToMove != "Gavin" && characterToMove != "Robot") {
					// Walk to spot
					MoveCharacter();
				}
				if (characterToMove == "Gavin") {
					// only move Gavin if we have him
					if( InventoryManager.instance.IsItemOwnedByCharacter("Gavin", "Bertram") ) {
						MoveCharacter();
					}
					else {
						Debug.Log("You don't have Gavin. Not gonna move him");
					}
				}
				if (characterToMove == "Robot") {
					if( InventoryManager.instance.IsItemOwnedByCharacter("Robot", "Bertram") ) {
						MoveCharacter();
					} else {
						Debug.Log("You don't have Robot. Not gonna move him");
					}
				}
			}
		}
	}

	private void MoveCharacter()
	{
		Character movingCharacter = CharacterManager.instance.GetCharacter (characterToMove);
		MoveToPointCharacterAction move = new MoveToPointCharacterAction(movingCharacter, destination, true, false);

		// OnReachedDestination runs once the walk action raises its done event.
		move.onDoneEvent += OnReachedDestination;

		movingCharacter.stateMachine.RunAction (move);
	}

	private void OnReachedDestination()
	{
		if(forceDestination)
		{
			Character movingCharacter = CharacterManager.instance.GetCharacter(characterToMove);
			// The path runs from wherever the walk ended straight to destination.
			FollowPathCharacterAction followAction = new FollowPathCharacterAction(movingCharacter, new Vector2[]{ movingCharacter.transform.GetPosition2D(), destination });
			movingCharacter.stateMachine.RunAction(followAction);
		}
	}
}
