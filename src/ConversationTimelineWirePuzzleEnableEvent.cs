/*
 * Sets whether the blue and red wires of a SwitchboardPuzzle found by name can be grabbed, leaving
 * its sound flag and hangup sound alone.
 */
using UnityEngine;

public class ConversationTimelineWirePuzzleEnableEvent : ConversationTimelineEvent {
	
    public string telegramPuzzle; 
	private SwitchboardPuzzle puzzleToTrigger;
	public bool state;

    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
        puzzleToTrigger = GameObject.Find(telegramPuzzle).GetComponent<SwitchboardPuzzle>();
        puzzleToTrigger.BlueWire.canBeGrabbed = state;
        puzzleToTrigger.RedWire.canBeGrabbed = state;

        base.Execute(characterName, onDoneCallbackEvent);
    }
}
