/*
 * Runs the pause menu. Open freezes time, hides the gameplay UI and blocks touch input, and Close
 * reverses those steps. Awake creates the load, settings, localisation and cityscape panels once
 * from prefabs and keeps them hidden. Switching between the pause widget and settings goes through
 * Transition, which moves a camera and cross-fades the panels with realtime tweens. Listeners of
 * onPauseMenuStateChanged are told after each Open and Close.
 */
using UnityEngine;
using System.Collections;

public class PauseMenuController : MonoBehaviour
{
	public GameObject pauseWidget;
	public GameObject pauseButton;

	public GameObject deadHeadPanel;

	public GameObject loadGamePanelPrefab;
	public GameObject settingsPanelPrefab;
	public GameObject localizationPanelPrefab;

	public GameObject dialogue;

	public GameObject inventory;

	public GameObject cityscapePrefab;

    private GameObject loadMenuPanelInstance;
	private GameObject settingsPanelInstance;
	private GameObject localizationPanelInstance;

	private GameObject cityScapeInstance;

	public AnimationCurve cameraMoveCurve;

	public AnimationCurve panelFadeCurve;

	private GameObject currentPanelOpened;

	private bool transitioning = false;

	public Transform cameraTransform;

	public Camera hintCamera;

	public bool opened = false;

	public float settingsOffset = -350;

	public delegate void OpenStateHandler(PauseMenuController controller);
	public event OpenStateHandler onPauseMenuStateChanged;

	private TokenCounter.Token inputDisabledToken;
	private TokenCounter.Token inventoryHiddenToken;

	private bool deadHeadPanelOpen;

	void Awake()
	{
        // Back on the load and settings panels leads to PauseBackButtonPressed, so both return to
        // the pause widget through a transition.
        loadMenuPanelInstance = NGUITools.AddChild(gameObject, loadGamePanelPrefab);
        loadMenuPanelInstance.GetComponent<LoadMenuPanel>().onBackButtonPressed += this.PauseBackButtonPressed;
        loadMenuPanelInstance.SetActive(false);

		settingsPanelInstance = NGUITools.AddChild(gameObject, settingsPanelPrefab);
		settingsPanelInstance.AddComponent<VignetteScaling>();
		settingsPanelInstance.GetComponent<SettingsMenuController>().onBackButtonPressed += this.PauseBackButtonPressed;
		settingsPanelInstance.transform.localPosition = new Vector3(0, settingsOffset, 0);
		settingsPanelInstance.SetActive(false);

		// Parented to pauseWidget, so hiding the pause widget hides this panel as well.
		localizationPanelInstance = NGUITools.AddChild(pauseWidget, localizationPanelPrefab);
		localizationPanelInstance.SetActive(false);

		cityScapeInstance = NGUITools.AddChild(gameObject, cityscapePrefab);
		cityScapeInstance.SetActive(false);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
        {
			if (opened)
            {
                // Escape is left to the settings panel's own Update, which raises its back event
                // and transitions back here instead of closing the menu.
                if (settingsPanelInstance.activeSelf)
                {
                    // Don't do anything, handled by settings instace
                }
                else
                {
                    Close();
                }
            }
			else
            {
				Open();
            }
        }
	}

	public void Open()
	{
        // Opening is refused while the inventory is animating an added item, and nothing changes
        // in that case.
        if (InventoryGUI.instance != null && InventoryGUI.instance.AnimatingAddingItem)
        {
            return;
        }

		opened = true;

		pauseWidget.SetActive(true);
		pauseButton.SetActive(false);

		localizationPanelInstance.SetActive(true);

		cityScapeInstance.SetActive(true);

		hintCamera.enabled = false;

		if (deadHeadPanel != null)
		{
			// Remembers whether the panel was showing, so Close restores it only when it was.
			deadHeadPanelOpen = deadHeadPanel.activeSelf;
			deadHeadPanel.SetActive(false);
		}

		currentPanelOpened = pauseWidget;

		if(TouchManager.instance != null)
		{
			// Returned in Close, so touch input stays disabled while the menu is open.
			inputDisabledToken = TouchManager.instance.disabledTokenCounter.AddToken();
		}

		if(InventoryGUI.instance != null)
		{
			InventoryManager.instance.DeselectItem();
			inventory.SetActive(false);
		}

		dialogue.SetActive(false);

		// While time is stopped, Transition works through the Realtime tweens.
		Time.timeScale = 0;

		if (onPauseMenuStateChanged != null) {
			onPauseMenuStateChanged (this);
		}
	}

	public void Close()
	{
		// A Close that arrives during a panel transition is ignored.
		if (transitioning)
		{
			return;
		}

		opened = false;

		pauseWidget.SetActive(false);
		pauseButton.SetActive(true);

		cityScapeInstance.SetActive(false);

		hintCamera.enabled = true;

		if (deadHeadPanelOpen && deadHeadPanel != null)
		{
			deadHeadPanel.SetActive(true);
		}

		localizationPanelInstance.SetActive(false);

		if(InventoryGUI.instance != null)
		{
			inventory.SetActive(true);
		}

		if(TouchManager.instance != null)
		{
			TouchManager.instance.disabledTokenCounter.RemoveToken(inputDisabledToken);
		}

		dialogue.SetActive(true);

		Time.timeScale = 1;

		if (onPauseMenuStateChanged != null) {
			onPauseMenuStateChanged (this);
		}
	}

	IEnumerator Transition(GameObject panel)
	{
		transitioning = true;

		UIPanel currentPanel = currentPanelOpened.GetComponent<UIPanel>();
		UIPanel newPanel = panel.GetComponent<UIPanel>();

		float cameraStartValue = 0;
		float cameraEndValue = cameraMoveCurve.lastTime();

        // Going back to the pause widget plays the camera curve backwards, from its last key time
        // down to 0.
        if (panel == pauseWidget)
        {
            cameraStartValue = cameraEndValue;
            cameraEndValue = 0;
        }

		// The camera tween is not awaited, so it runs alongside the fade-out of the current panel.
		StartCoroutine(pTween.RealtimeTo(cameraMoveCurve.lastTime(), cameraStartValue, cameraEndValue,
		    delegate (float t) {
			cameraTransform.localPosition = new Vector3(0, cameraMoveCurve.Evaluate(t), 0);
		}));

		// The outgoing panel samples the fade curve as t rises from 0 to 1, and the incoming panel
		// as t falls from 1 to 0, so one curve serves both directions.
		yield return StartCoroutine(pTween.RealtimeTo(panelFadeCurve.lastTime(), 0, 1,
			delegate (float t) {
			currentPanel.alpha = panelFadeCurve.Evaluate(t);
		}));

		currentPanelOpened.SetActive(false);

		// Alpha is set to zero before activation so the new panel does not appear at full opacity
		// for a frame.
		newPanel.alpha = 0;
		panel.SetActive(true);

		yield return StartCoroutine(pTween.RealtimeTo(panelFadeCurve.lastTime(), 1, 0,
			delegate (float t) {
			newPanel.alpha = panelFadeCurve.Evaluate(t);
		}));

		// Updated only after both fades finish, so during the transition this still names the old
		// panel.
		currentPanelOpened = panel;

		transitioning = false;
	}

	public void SettingsButtonPressed()
	{
		if(!transitioning)
		{
			StartCoroutine(Transition(settingsPanelInstance));
		}
	}

	public void PauseBackButtonPressed()
	{
		if(!transitioning)
		{
			StartCoroutine(Transition(pauseWidget));
		}
	}

	public void PauseButtonPressed()
    {
        // Switches to the load menu at once, with no fade or camera move.
        pauseWidget.SetActive(false);
        loadMenuPanelInstance.SetActive(true);
        currentPanelOpened = loadMenuPanelInstance;
    }

	public string mainMenuSceneName = "MainMenu";

	public void Quit()
	{
		if(SaveGameInfoHandler.instance != null)
		{
			// Save data is written and the serialisation singletons are torn down before the main
			// menu scene loads.
			SaveGameInfoHandler.instance.SerialiseAndDestroy ();
		}
		SerialisationManager.instance.SaveFile ();
		SerialisationManager.instance.Destroy ();
		LevelLoadManager.LoadLevel (mainMenuSceneName, false);
	}
}
