/*
 * On desktop builds, scales the inventory root down so its UI keeps the UI root's manual height in
 * pixels on taller screens. The scaling runs again whenever the screen size changes. On mobile and
 * in the editor it does nothing unless forceActive is set, and it disables itself on its first
 * Update.
 */
using UnityEngine;

public class InventoryRootDesktop : MonoBehaviour
{
    public bool forceActive;

    bool active;

    UIAnchor anchor;
    UIRoot uiRoot;

    int previousScreenWidth;
    int previousScreenHeight;

    void Awake()
    {
        if (Application.isMobilePlatform || Application.isEditor)
        {
            active = false;
        }
        else
        {
            active = true;
        }

        uiRoot = GetComponentInParent<UIRoot>();
        anchor = GetComponent<UIAnchor>();

        if (active || forceActive)
        {
            UpdateRootScale();
        }
    }

    void Update()
    {
        if (active || forceActive)
        {
            if (Screen.width != previousScreenWidth || Screen.height != previousScreenHeight)
            {
                UpdateRootScale();
            }
        }
        else
        {
            this.enabled = false;
        }
    }

    void UpdateRootScale()
    {
        if (uiRoot != null)
        {
            float width = Screen.width;
            float height = Screen.height;

            float goalHeight = uiRoot.manualHeight;

            if (height > goalHeight)
            {
                // With manualHeight 768 on a 1080-pixel-high screen, the ratio is about 0.711,
                // offsetY is about 0.356 and the vertical anchor offset is about -0.144.
                float ratio = goalHeight / height;
                transform.localScale = new Vector3(ratio, ratio, ratio);

                float offsetY = 0.5f * ratio;

                anchor.relativeOffset = new Vector2(0, -0.5f + offsetY);
            }
            else
            {
                transform.localScale = Vector3.one;
                anchor.relativeOffset = Vector2.zero;
            }

            // Recorded only after a successful rescale, so Update reacts to the next change in
            // size.
            previousScreenWidth = Screen.width;
            previousScreenHeight = Screen.height;
        }
    }
}
