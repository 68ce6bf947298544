using UnityEngine;

/// <summary>
/// An item asset; its name (e.g. "Gavin") is how the story and InventoryManager refer to it.
/// </summary>
public class InventoryItem : ScriptableObject
{
	public string nameLocalisationKey;
	public string inspectLocalisationKey;
	public Sprite sprite;
}
