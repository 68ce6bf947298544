/*
 * Drives the settings panel. Each toggle flips a setting stored in NGUI's sound volume or in
 * PlayerPrefs, and shows or hides its checkbox sprite to match. Pressing each toggle twice at load
 * leaves the setting as it was but brings the checkbox and dependent systems into line with it.
 * Escape while the panel is active, or the back button, raises onBackButtonPressed for the owner
 * to handle.
 */
using UnityEngine;

public class SettingsMenuController : MonoBehaviour
{
    public UI2DSprite soundEffectsCheckbox;
    public UI2DSprite musicCheckbox;
    public UI2DSprite subtitlesCheckbox;

    public UILabel versionNumberLabel;

    public const string soundEffectsEnabledKey = "Sound";
    public const string musicEnabledKey = "MusicEnabled";
    public const string subtitlesEnabledKey = "SubtitlesEnabled";

    public event System.Action onBackButtonPressed;

    const string websiteURL = "www.adventure-game.example";

	void Awake()
	{
		// The two presses cancel out, except that a partial volume such as 0.5 becomes 1: the
		// first press mutes and the second sets full volume and checks the box.
		SoundEffectsButtonPressed();
		SoundEffectsButtonPressed();
		MusicButtonPressed();
		MusicButtonPressed();

        if (versionNumberLabel != null)
        {
            versionNumberLabel.text = "Version " + CurrentVersionNumber.version;
        }
	}

    void Start()
    {
        // Done in Start, which Unity calls after the Awake of objects loaded with the scene.
        SubtitlesButtonPressed();
        SubtitlesButtonPressed();
    }

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			BackButtonPressed();
		}
	}

    public void SoundEffectsButtonPressed()
    {
        if (NGUITools.soundVolume > 0)
        {
            NGUITools.soundVolume = 0;
            soundEffectsCheckbox.enabled = false;
        }
        else
        {
            NGUITools.soundVolume = 1;
            soundEffectsCheckbox.enabled = true;
        }
    }

	public void CreditsButtonPressed()
	{
		if(SaveGameInfoHandler.instance != null)
		{
			SaveGameInfoHandler.instance.SerialiseAndDestroy ();
		}
		if (SerialisationManager.instance != null)
		{
			SerialisationManager.instance.SaveFile ();
			SerialisationManager.instance.Destroy ();
		}
		LevelLoadManager.LoadLevel ("CreditsMenu_Episode2", false);
	}

    public void MusicButtonPressed()
    {
        // A missing key counts as enabled here, while subtitles below default to disabled.
        if (PlayerPrefs.GetInt(musicEnabledKey, 1) == 1)
        {
            PlayerPrefs.SetInt(musicEnabledKey, 0);
            musicCheckbox.enabled = false;

            MusicPlayer.musicEnabled = false;
        }
        else
        {
            PlayerPrefs.SetInt(musicEnabledKey, 1);
            musicCheckbox.enabled = true;

            MusicPlayer.musicEnabled = true;
        }
    }

    public void SubtitlesButtonPressed()
    {
        // DialogueManager is updated only if it exists; PlayerPrefs and the checkbox are updated
        // in both cases.
        if (PlayerPrefs.GetInt(subtitlesEnabledKey, 0) == 1)
        {
            if (DialogueManager.instance != null)
            {
                DialogueManager.instance.SubtitlesEnabled = false;
            }

            PlayerPrefs.SetInt(subtitlesEnabledKey, 0);
            subtitlesCheckbox.enabled = false;
        }
        else
        {
            if (DialogueManager.instance != null)
            {
                DialogueManager.instance.SubtitlesEnabled = true;
            }

            PlayerPrefs.SetInt(subtitlesEnabledKey, 1);
            subtitlesCheckbox.enabled = true;
        }
    }

    public void WebsiteButtonPressed()
    {
        Application.OpenURL(websiteURL);
    }

    public void BackButtonPressed()
    {
        if (onBackButtonPressed != null)
        {
            onBackButtonPressed();
        }
    }

    void OnEnable()
    {
        // Resyncs the subtitles checkbox from PlayerPrefs each time the panel is enabled; a
        // missing key shows it unchecked.
        subtitlesCheckbox.enabled = PlayerPrefs.GetInt(subtitlesEnabledKey) == 1;
    }
}
