using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Which character carries which item, and which item (if any) the player holds ready to use.
/// Ownership is saved under the type name as "item;owner" pairs.
/// </summary>
public class InventoryManager : SerialisationBehaviour
{
	[System.Serializable]
	public class OwnedItem
	{
		public InventoryItem item;
		public string owner;
	}

	public static InventoryManager instance { get; private set; }

	const char ownerSeparator = ';';

	// Every item that can be carried, so a saved name finds its asset.
	public InventoryItem[] allItems = new InventoryItem[0];
	// What each character carries at the start; changed by AddItem/RemoveItem.
	public List<OwnedItem> ownedItems = new List<OwnedItem>();

	// Selection is by name, so a character (Gavin, Robot) can be selected like an item.
	public string SelectedItem { get; private set; }

	public override bool IsSingleInstance
	{
		get { return true; }
	}

	void Awake()
	{
		instance = this;
		if (string.IsNullOrEmpty(serialisationGuid))
		{
			GenerateSerialisationGuid();
		}
	}

	public bool IsItemSelected(string itemName)
	{
		return SelectedItem == itemName;
	}

	public void SelectItem(string itemName)
	{
		SelectedItem = itemName;
	}

	/// <summary>
	/// Does nothing when no item is selected.
	/// </summary>
	public void DeselectItem()
	{
		SelectedItem = null;
	}

	public bool IsItemOwnedByCharacter(string itemName, string characterName)
	{
		return ownedItems.Exists(o => o.item != null && o.item.name == itemName && o.owner == characterName);
	}

	public List<InventoryItem> GetItemsOfCharacter(string characterName)
	{
		List<InventoryItem> items = new List<InventoryItem>();
		foreach (OwnedItem owned in ownedItems)
		{
			if (owned.item != null && owned.owner == characterName)
			{
				items.Add(owned.item);
			}
		}
		return items;
	}

	/// <summary>
	/// Gives the item to the character, showing it fly into the inventory when that character is
	/// the one being played.
	/// </summary>
	public void AddItem(InventoryItem item, string characterName)
	{
		if (IsItemOwnedByCharacter(item.name, characterName))
		{
			return;
		}
		OwnedItem owned = new OwnedItem();
		owned.item = item;
		owned.owner = characterName;
		ownedItems.Add(owned);

		if (InventoryGUI.instance != null && CharacterManager.instance != null && CharacterManager.instance.interactiveCharacterName == characterName)
		{
			InventoryGUI.instance.AnimateAddingItem(item);
		}
	}

	public void RemoveItem(string itemName, string characterName)
	{
		ownedItems.RemoveAll(o => o.item != null && o.item.name == itemName && o.owner == characterName);
		if (IsItemSelected(itemName))
		{
			DeselectItem();
		}
	}

	protected override void DeserialiseTokens(string[] tokens)
	{
		ownedItems.Clear();
		foreach (string token in tokens)
		{
			string[] parts = token.Split(ownerSeparator);
			InventoryItem item = parts.Length == 2 ? System.Array.Find(allItems, i => i != null && i.name == parts[0]) : null;
			if (item != null)
			{
				OwnedItem owned = new OwnedItem();
				owned.item = item;
				owned.owner = parts[1];
				ownedItems.Add(owned);
			}
		}
	}

	public override void GetSerialisedString(StringBuilder sb)
	{
		int start = sb.Length;
		foreach (OwnedItem owned in ownedItems)
		{
			if (owned.item == null)
			{
				continue;
			}
			if (sb.Length > start)
			{
				sb.Append(serialisationSeparator);
			}
			sb.Append(owned.item.name).Append(ownerSeparator).Append(owned.owner);
		}
	}
}
