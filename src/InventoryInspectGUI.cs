/*
 * Fills the inspect view with an item's picture and localised inspection text. A Resources sprite
 * named by the item's name key is used in preference to the item's own sprite.
 */
using UnityEngine;

public class InventoryInspectGUI : MonoBehaviour
{
	public UI2DSprite uiSprite;
	public UILabel descriptionLabel;

	public float oneRowPosX;
	public float twoRowsPosX;

	Sprite currentResourceSprite;
	public InventoryItem CurrentItem { get; private set; }

	public void UpdateUIForItem(InventoryItem item)
	{
		CurrentItem = item;

		Sprite resourceSprite = Resources.Load<Sprite>(item.nameLocalisationKey);
		if(resourceSprite == null)
		{
			uiSprite.sprite2D = item.sprite;
		}
		else
		{
			// Unloads the previous resource sprite only when a different one replaces it, so
			// inspecting the same item again keeps it loaded.
			if(currentResourceSprite != null && currentResourceSprite != resourceSprite)
			{
				Resources.UnloadAsset(currentResourceSprite);
			}
			currentResourceSprite = resourceSprite;
			uiSprite.sprite2D = currentResourceSprite;
		}
		uiSprite.MakePixelPerfect();

		descriptionLabel.text = Localization.instance.Get(item.inspectLocalisationKey);
	}
}
