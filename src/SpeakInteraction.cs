/*
 * Has the interactive character speak the assigned dialogue by running a speak action on its state
 * machine, optionally after a move action.
 */
using UnityEngine;

public class SpeakInteraction : Interaction {

    public Dialogue dialogue;


    protected override void DoInteraction()
    {
        var speakAction = new SpeakCharacterAction(interactiveCharacter, dialogue);
        interactiveCharacter.stateMachine.RunAction(speakAction);

        base.DoInteraction();
    }


    protected override void DoInteractionAfterActivated()
    {
		// Do walk first
		if(walkToBeforeInteracting){
			// DoInteraction is handed over as a callback rather than called here, so this branch
			// does not queue the speak action itself.
			CreateMoveAction(DoInteraction);
		} else {
            DoInteraction();
		}
    }


    protected override string gizmoIconName{
        get {
            return "Icons/SpeakInteractionIcon.png";
        }
    }
}
