/*
 * Marks a puzzle found by GameObject name as solved. A PopupPuzzle gets completed set and then
 * puzzleComplete called. A SwitchboardPuzzle gets SetSprites and then unlockSafe.
 */
using UnityEngine;

public class ConversationTimelineSetPopUpPuzzleCompleteEvent : ConversationTimelineEvent
{
    public enum TypeOfPuzzle //enum for the different kinds of puzzles that can be switched complete
    {
        PopupPuzzle,
        Switchboard

    };
    public TypeOfPuzzle typeOfPuzzle;
    public string Puzzle;
    private PopupPuzzle puzzleToTrigger;
    private SwitchboardPuzzle switchboardPuzzle;


    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {

        // Each branch fetches the component matching typeOfPuzzle, so the named object must carry
        // that component or GetComponent yields null.
        if (typeOfPuzzle == TypeOfPuzzle.PopupPuzzle)
        {
            puzzleToTrigger = GameObject.Find(Puzzle).GetComponent<PopupPuzzle>();
            puzzleToTrigger.completed = true;
            puzzleToTrigger.puzzleComplete();
        }

        if (typeOfPuzzle == TypeOfPuzzle.Switchboard)
        {
            switchboardPuzzle = GameObject.Find(Puzzle).GetComponent<SwitchboardPuzzle>();
            switchboardPuzzle.SetSprites();
            switchboardPuzzle.unlockSafe();
        }

        base.Execute(characterName, onDoneCallbackEvent);
    }
}
