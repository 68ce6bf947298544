/*
 * Builds a language picker. Awake spawns one button under grid for each entry in languages, and
 * Start shows the current language's flag on the open button. A click comes back through the
 * static instance to OnSelectLanguage, which switches the language, updates the flag and hides the
 * list.
 */
using System;
using System.Linq;
using UnityEngine;

public class LocalizationMenuPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the buttons can reach the panel only after it has woken.
    /// </summary>
    public static LocalizationMenuPanel instance { get; private set; }

    public GameObject buttonPrefab;
    public UIGrid grid;
    public UIPanel selectionWidget;
    public UI2DSprite openButtonFlagSprite;

    [Serializable]
    public class Language
    {
        /// <summary>
        /// Has to be the same as the key used in localization.
        /// </summary>
        public string localisationKey;
        public Sprite flag;
    }

    public Language[] languages = new Language[0];

    void Awake()
    {
        instance = this;

        selectionWidget.gameObject.SetActive(false);

        foreach (var language in this.languages)
        {
            GameObject buttonObject = NGUITools.AddChild(this.grid.gameObject, this.buttonPrefab);
            LocalizationSelectLanguageButton button = buttonObject.GetComponent<LocalizationSelectLanguageButton>();
            button.localizationKey = language.localisationKey;
            button.flagSprite.sprite2D = language.flag;
        }
    }

    void Start()
    {
        string currentLanguage = Localization.instance.currentLanguage;
        // First throws InvalidOperationException when no entry's key matches the current language.
        this.openButtonFlagSprite.sprite2D = this.languages.First((Language l) => l.localisationKey == currentLanguage).flag;    
    }

    public void OnOpen()
    {
        selectionWidget.gameObject.SetActive(true);
    }

    // called by LocalizationSelectLanguageButton
    public void OnSelectLanguage(string localisationKey)
    {
        this.openButtonFlagSprite.sprite2D = this.languages.First((Language l) => l.localisationKey == localisationKey).flag;
        Localization.instance.currentLanguage = localisationKey;

        // enable subtitles when language is switched
        if (localisationKey != "English")
        {
            // Any language but "English" turns subtitles on, in saved preferences and in a live
            // DialogueManager.
            PlayerPrefs.SetInt("SubtitlesEnabled", 1);
            if (DialogueManager.instance != null)
            {
                DialogueManager.instance.SubtitlesEnabled = true;
            }
        }

        selectionWidget.gameObject.SetActive(false);
    }
}
