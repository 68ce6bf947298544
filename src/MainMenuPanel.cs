/*
 * Sets up the main menu buttons. Continue is disabled without a default save. New Game puts the
 * load panel into NewGame mode and asks MainMenuController to show it. Escape or Quit exits the
 * application.
 */
using UnityEngine;

public class MainMenuPanel : MonoBehaviour
{
    public GameObject newGameButton;
    public UIButton continueButton;
    public LoadMenuPanel loadMenuPanel;
    public GameObject quitbutton;
    public string startGameScene = "Bedroom";

	// Use this for initialization
	void Start () 
    {
        if (!SaveGameInfoHandler.HasDefaultSaveGame())
        {
            continueButton.isEnabled = false;
        }
        quitbutton.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
    {		
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            QuitButtonPressed();
        }
	}


    public void NewGameButtonPressed()
    {
        // Must be set before the panel opens, since LoadMenuPanel.OnEnable reads the mode to
        // enable the slot buttons.
        this.loadMenuPanel.mode = LoadMenuPanel.Mode.NewGame;
        var mainMenuController = GetComponentInParent<MainMenuController>();
        mainMenuController.OpenSaveGamePanel();
    }

    public void ContinueButtonPressed()
    {
        SaveGameInfoHandler.instance.LoadCurrentGame();
    }

	public void QuitButtonPressed()
	{
		Application.Quit();
	}
}
