/*
 * Sends a click to LocalizationMenuPanel.instance with this button's language key.
 */
using UnityEngine;

public class LocalizationSelectLanguageButton : MonoBehaviour
{
    public string localizationKey;
    public UI2DSprite flagSprite;

    // called by UIButton in uiprefabs
    public void OnClicked()
    {
        LocalizationMenuPanel.instance.OnSelectLanguage(localizationKey);
    }
}
