using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The inventory tab: slides open and closed, shows one slot per item of the character being
/// played, and hides while SetVisible(false) or any hide token holds it. Tapping a slot selects
/// its item and shows it in the inspect view; tapping it again deselects it.
/// </summary>
public class InventoryGUI : MonoBehaviour
{
	public static InventoryGUI instance { get; private set; }

	// Slides between the two local positions.
	public Transform slider;
	public Vector3 closedPosition;
	public Vector3 openPosition;
	public float slideTime = 0.3f;

	// A child switched off while the inventory is hidden.
	public GameObject content;

	// Slots are copies of slotPrefab (a UI2DSprite with a UIButton) laid out by the grid.
	public UIGrid grid;
	public UI2DSprite slotPrefab;
	public InventoryInspectGUI inspectGUI;

	// A new item's slot grows from nothing over this time.
	public float addItemTime = 0.5f;

	public bool Opened { get; private set; }
	public bool AnimatingAddingItem { get; private set; }

	bool sliding;
	bool visible = true;
	TokenCounter hideCounter = new TokenCounter();
	Coroutine slideRoutine;
	List<UI2DSprite> slots = new List<UI2DSprite>();
	List<InventoryItem> shownItems = new List<InventoryItem>();

	void Awake()
	{
		instance = this;
		slider.localPosition = closedPosition;
		if (inspectGUI != null)
		{
			inspectGUI.gameObject.SetActive(false);
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void Update()
	{
		// The inspect view follows the selection, however it was cleared.
		if (inspectGUI != null && inspectGUI.gameObject.activeSelf && InventoryManager.instance != null && (inspectGUI.CurrentItem == null || !InventoryManager.instance.IsItemSelected(inspectGUI.CurrentItem.name)))
		{
			inspectGUI.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Toggles open/closed; calls while the tab slides or an item flies in are ignored, since a
	/// drag sends one every frame.
	/// </summary>
	public void OnButtonPressed()
	{
		if (sliding || AnimatingAddingItem)
		{
			return;
		}
		SetOpened(!Opened);
	}

	public void CloseInventory()
	{
		if (Opened)
		{
			SetOpened(false);
		}
	}

	public void SetVisible(bool state)
	{
		visible = state;
		UpdateVisibility();
	}

	public TokenCounter.Token AddHideCounter()
	{
		TokenCounter.Token token = hideCounter.AddToken();
		UpdateVisibility();
		return token;
	}

	public void RemoveHideCounter(TokenCounter.Token token)
	{
		hideCounter.RemoveToken(token);
		UpdateVisibility();
	}

	void UpdateVisibility()
	{
		bool show = visible && hideCounter.Empty;
		if (!show)
		{
			CloseInventory();
		}
		content.SetActive(show);
	}

	/// <summary>
	/// Opens the tab and grows the new item's slot; AnimatingAddingItem holds until it is done.
	/// </summary>
	public void AnimateAddingItem(InventoryItem item)
	{
		StartCoroutine(AddingItem(item));
	}

	IEnumerator AddingItem(InventoryItem item)
	{
		AnimatingAddingItem = true;
		if (!Opened)
		{
			SetOpened(true);
		}
		else
		{
			RefreshSlots();
		}
		int index = shownItems.IndexOf(item);
		if (index >= 0)
		{
			Transform slot = slots[index].transform;
			yield return StartCoroutine(pTween.To(addItemTime, delegate (float t) {
				slot.localScale = Vector3.one * t;
			}));
		}
		AnimatingAddingItem = false;
	}

	void SetOpened(bool open)
	{
		Opened = open;
		if (open)
		{
			RefreshSlots();
		}
		if (slideRoutine != null)
		{
			StopCoroutine(slideRoutine);
		}
		slideRoutine = StartCoroutine(Slide(open ? openPosition : closedPosition));
	}

	IEnumerator Slide(Vector3 target)
	{
		sliding = true;
		Vector3 start = slider.localPosition;
		yield return StartCoroutine(pTween.To(slideTime, delegate (float t) {
			slider.localPosition = Vector3.Lerp(start, target, t);
		}));
		sliding = false;
	}

	// One slot per item of the character being played, in the order they were got.
	void RefreshSlots()
	{
		foreach (UI2DSprite slot in slots)
		{
			// Off at once, so the grid skips it before it is gone at the end of the frame.
			slot.gameObject.SetActive(false);
			Destroy(slot.gameObject);
		}
		slots.Clear();
		shownItems = InventoryManager.instance.GetItemsOfCharacter(CharacterManager.instance.interactiveCharacterName);
		foreach (InventoryItem item in shownItems)
		{
			UI2DSprite slot = NGUITools.AddChild(grid.gameObject, slotPrefab.gameObject).GetComponent<UI2DSprite>();
			slot.sprite2D = item.sprite;
			InventoryItem slotItem = item;
			UIButton button = slot.GetComponent<UIButton>();
			// A fresh list, since a copied button would share the prefab's.
			button.onClick = new List<EventDelegate>();
			button.onClick.Add(new EventDelegate(delegate { OnSlotPressed(slotItem); }));
			slots.Add(slot);
		}
		grid.Reposition();
	}

	void OnSlotPressed(InventoryItem item)
	{
		if (InventoryManager.instance.IsItemSelected(item.name))
		{
			InventoryManager.instance.DeselectItem();
			return;
		}
		InventoryManager.instance.SelectItem(item.name);
		if (inspectGUI != null)
		{
			inspectGUI.gameObject.SetActive(true);
			inspectGUI.UpdateUIForItem(item);
		}
	}
}
