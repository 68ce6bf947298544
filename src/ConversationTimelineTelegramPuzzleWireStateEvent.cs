/*
 * Sets both the blue and the red wire's canBeGrabbed, and the puzzle's canPlaySound, to the same
 * state on a SwitchboardPuzzle found by name.
 */
using UnityEngine;

public class ConversationTimelineTelegramPuzzleWireStateEvent : ConversationTimelineEvent
{
    public string TelegramPuzzle;
    public bool state;
    private SwitchboardPuzzle puzzleToTrigger;

    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
        puzzleToTrigger = GameObject.Find(TelegramPuzzle).GetComponent<SwitchboardPuzzle>();
        puzzleToTrigger.BlueWire.canBeGrabbed = state;
        puzzleToTrigger.RedWire.canBeGrabbed = state;
        puzzleToTrigger.canPlaySound = state;
        // The hangup sound plays whether state is true or false.
        puzzleToTrigger.HangupSound.PlaySound();

        base.Execute(characterName, onDoneCallbackEvent);
    }
}
