/*
 * Handles a tap on the walkable background. A tap while a highlight is shown only clears it.
 * Otherwise the controlled character walks to the tapped world point and a walk highlight appears;
 * a selected Gavin or Robot item is deselected without its deselect dialogue, and the inventory is
 * closed. Without a controlled character, only the highlight is shown.
 */
using UnityEngine;

public class TouchWall : MonoBehaviour {

	private float lastTimePicked;
	private const float doubleTapThreshold = 0.4f;

	public void OnTouchEnd(OnTapData data)
	{
		if (HighlightManager.instance.highlighted) {
			HighlightManager.instance.highlighted = false;
			return;
		}

		Character character = CharacterManager.instance.interactiveCharacter;

		if (character != null)
		{
			// lastTimePicked is updated only on single taps, so taps at 0.0, 0.3 and 0.5 s count
			// as single, double, single, because 0.5 - 0.0 is not under 0.4.
			if(TouchManager.instance.lastPickedObject == this.transform && Time.time - lastTimePicked < doubleTapThreshold){
				character.stateMachine.RunAction(new MoveToPointCharacterAction(character, data.worldPosition, true, true));
				HighlightManager.instance.ShowWalkHighlight( data.worldPosition , true);
			} else {
				lastTimePicked = Time.time;
				character.stateMachine.RunAction(new MoveToPointCharacterAction (character, data.worldPosition, true, false));
				HighlightManager.instance.ShowWalkHighlight( data.worldPosition , false);
			}

			// if an item was selected, make sure to deselect it. Also don't play the select dialogue		
			bool gavinWasSelected = InventoryManager.instance.IsItemSelected("Gavin");
			
			if (gavinWasSelected) {
				SelectGavinInteraction.gavinInstance.RunDialogueOnDeselect = false;
			}
			else if (InventoryManager.instance.IsItemSelected("Robot")) {
				SelectGavinInteraction.robotInstance.RunDialogueOnDeselect = false;
			}
			
			// these two functions only run if an item was selected. So no harm running them when nothing is selected
			InventoryManager.instance.DeselectItem();
			InventoryGUI.instance.CloseInventory();
		}
		else
		{
			HighlightManager.instance.ShowWalkHighlight( data.worldPosition , false);
		}
	}
}
