using UnityEngine;

/// <summary>
/// Tapping Gavin (or Robot) selects him as the inventory item of that name, so he can be used on
/// something; tapping him again deselects him. The character this sits on says selectDialogue when
/// selected and deselectDialogue when deselected, unless RunDialogueOnDeselect was cleared for that
/// one deselect (a tap on the floor does this).
/// </summary>
public class SelectGavinInteraction : Interaction
{
	public static SelectGavinInteraction gavinInstance { get; private set; }
	public static SelectGavinInteraction robotInstance { get; private set; }

	// "Gavin" or "Robot": the inventory item and the instance this registers as.
	public string itemName = "Gavin";
	public Dialogue selectDialogue;
	public Dialogue deselectDialogue;

	[HideInInspector]
	public bool RunDialogueOnDeselect = true;

	bool wasSelected;

	protected override void Awake()
	{
		base.Awake();
		if (itemName == "Robot")
		{
			robotInstance = this;
		}
		else
		{
			gavinInstance = this;
		}
	}

	protected override void DoInteraction()
	{
		if (InventoryManager.instance.IsItemSelected(itemName))
		{
			InventoryManager.instance.DeselectItem();
		}
		else
		{
			InventoryManager.instance.SelectItem(itemName);
			Speak(selectDialogue);
		}
		base.DoInteraction();
	}

	/// <summary>
	/// Watches the selection, so a deselect from anywhere (this tap, the inventory, the floor) is
	/// seen the frame after it happens.
	/// </summary>
	void Update()
	{
		bool selected = InventoryManager.instance != null && InventoryManager.instance.IsItemSelected(itemName);
		if (wasSelected && !selected)
		{
			if (RunDialogueOnDeselect)
			{
				Speak(deselectDialogue);
			}
			RunDialogueOnDeselect = true;
		}
		wasSelected = selected;
	}

	void Speak(Dialogue dialogue)
	{
		Character character = GetComponentInParent<Character>();
		if (dialogue != null && character != null)
		{
			character.RunDialogue(dialogue);
		}
	}

	protected override string gizmoIconName
	{
		get { return "Icons/SelectGavinInteractionIcon.png"; }
	}
}
