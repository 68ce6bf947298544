/*
 * Turns touch input on or off and, when affectsGUI is set, shows or hides the inventory GUI to
 * match, then ends straight away; fast-forward repeats it.
 */
using UnityEngine;

// Set state active/inactive - does what you'd expect it to.
public class ChangeInputStateStoryEvent : StoryEvent {
    public bool state = true;
    public bool affectsGUI = true;

    public override string description
    {
        get
        {
            if (state)
            {
                return "Enable";
            }
            return "Disable";
        }
    }
    public override void OnEventEnter() {
		TouchManager.instance.inputEnabled = state;
        if (affectsGUI)
        {
            InventoryGUI.instance.SetVisible(state);
        }
		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward() {
		OnEventEnter();
	}
}
