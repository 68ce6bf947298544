/*
 * Drives the save-slot menu used both to continue a save and to start a new game. Each enable
 * fills the slot buttons from SaveGameInfoHandler.instance.saveGameInfos. A slot press either
 * loads that save, or in NewGame mode resets the slot and starts fresh, asking first through
 * overrideDialogue when the slot holds progress. Escape and the back button raise
 * onBackButtonPressed so an owner can switch panels.
 */
using System;
using UnityEngine;

public class LoadMenuPanel : MonoBehaviour
{
    public UIWidget buttons;
    public UIWidget overrideDialogue;
    public UIWidget[] saveGameButtons;
    public string unusedSaveGameLocalisationKey = "UnusedSaveGame";

    public enum Mode
    {
        NewGame,
        LoadGame,
    }

    public Mode mode = Mode.LoadGame;

    /// <summary>
    /// Required for when resetting the SaveGames.
    /// </summary>
    private int newSaveGameIndex = -1;

    /// <summary>
    /// If nothing has subscribed, this is null and the back press does nothing.
    /// </summary>
    public event System.Action onBackButtonPressed;

    public void SetupForLoad()
    {
        mode = Mode.LoadGame;
    }

    public void SetupForNewGame()
    {
        this.mode = Mode.NewGame;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // While the override question is open, Escape answers no; otherwise it acts as the
            // back button.
            if (overrideDialogue.gameObject.activeSelf == true)
            {
                OnOverrideNo();
            }
            else
            {
                OnBackButtonPressed();
            }
        }
    }

    void OnEnable()
    {
        if (SaveGameInfoHandler.instance == null)
        {
            // Core ins not loaded, return
            return;
        }
        for (int i = 0; i < saveGameButtons.Length; ++i)
        {
            // Button i reads save info i, so saveGameInfos needs at least as many entries as
            // saveGameButtons.
            SaveGameInfoHandler.SaveGameInfo info = SaveGameInfoHandler.instance.saveGameInfos[i];
            UIWidget widget = saveGameButtons[i];

            var button = widget.GetComponent<UIButton>();

            // A negative progress marks an unused slot: it can't be loaded, but in NewGame mode it
            // stays enabled.
            if (mode == Mode.LoadGame && info.progress < 0f)
            {
                button.isEnabled = false;
            }
            else
            {
                button.isEnabled = true;
            }

            var scenename = widget.transform.Find("SceneName").GetComponent<UILocalize>();
            if (info.progress < 0f)
            {
                scenename.key = unusedSaveGameLocalisationKey;
            }
            else
            {
                // The last level name doubles as the localization key shown on the slot.
                scenename.key = info.lastLevel;
            }
            scenename.Localize();
        }

        // Every enable starts with the slot buttons shown and the dialogue hidden.
        buttons.gameObject.SetActive(true);
        overrideDialogue.gameObject.SetActive(false);
    }

    public void Button1Pressed()
    {
        OnButtonPressed(0);
    }
    public void Button2Pressed()
    {
        OnButtonPressed(1);
    }
    public void Button3Pressed()
    {
        OnButtonPressed(2);
    }

    private void OnButtonPressed(int index)
    {
        if (mode == Mode.LoadGame)
        {
            SaveGameInfoHandler.instance.LoadGame(SaveGameInfoHandler.instance.saveGameInfos[index].name);
        }
        else if (mode == Mode.NewGame)
        {
            // Stored before the branch so OnOverrideYes resets the same slot after confirmation.
            this.newSaveGameIndex = index;
            // For example, a slot with progress 0.4 asks for confirmation, while one with progress
            // -1 starts at once.
            if (SaveGameInfoHandler.instance.saveGameInfos[index].progress >= 0f)
            {
                buttons.gameObject.SetActive(false);
                overrideDialogue.gameObject.SetActive(true);
            }
            else
            {
                ResetAndLoadNewGame();
            }
        }
    }

    /// <summary>
    /// We assume, it means we should override the old game starting at the beginning.
    /// </summary>
    public void NewGameShortcut()
    {
        ResetAndLoadNewGame();
    }

    public void OnOverrideNo()
    {
        buttons.gameObject.SetActive(true);
        overrideDialogue.gameObject.SetActive(false);
    }

    public void OnBackButtonPressed()
    {
        if (onBackButtonPressed != null)
        {
            onBackButtonPressed();
        }
    }

    /// <summary>
    /// Only accessible when it's NewGame mode.
    /// </summary>
    public void OnOverrideYes()
    {
        ResetAndLoadNewGame();
    }

    private void ResetAndLoadNewGame()
    {
        SaveGameInfoHandler.instance.ResetAndLoadNewGame(this.newSaveGameIndex);
    }
}
