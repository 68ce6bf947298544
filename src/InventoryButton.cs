/*
 * A horizontal drag toggles the inventory: leftward closes it when open, rightward opens it when
 * closed.
 */
using UnityEngine;

public class InventoryButton : MonoBehaviour
{
    public InventoryGUI inventoryGUI;

    public void OnDrag(Vector2 delta)
    {
        if (inventoryGUI.Opened && delta.x < 0)
        {
            inventoryGUI.OnButtonPressed();
        }
        else if (!inventoryGUI.Opened && delta.x > 0)
        {
            inventoryGUI.OnButtonPressed();
        }
    }
}
