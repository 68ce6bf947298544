/*
 * Switches between the main, load and settings menu panels with a camera move and a fade-out then
 * fade-in run as coroutines. Awake makes the main panel current, hides the others and routes both
 * sub-panels' back events to the main panel. The transitioning flag drops requests made
 * mid-transition. currentPanelOpened changes only after the new panel has faded in.
 */
using System.Collections;
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
    public GameObject mainMenuPanel;
    public GameObject loadMenuPanel;
    public GameObject settingsMenuPanel;

    private GameObject currentPanelOpened;

    public Transform cameraTransform;
    public AnimationCurve cameraMoveCurve;
    public AnimationCurve panelFadeCurve;

    private bool transitioning;
    void Awake()
    {
        print("main menu");

        currentPanelOpened = mainMenuPanel;

        // Callbacks to transition back into MainMenu
        loadMenuPanel.GetComponent<LoadMenuPanel>().onBackButtonPressed += BackButtonToMenuPressed;
        settingsMenuPanel.GetComponent<SettingsMenuController>().onBackButtonPressed += BackButtonToMenuPressed;

        mainMenuPanel.SetActive(true);
        loadMenuPanel.SetActive(false);
        settingsMenuPanel.SetActive(false);
    }

    private void OpenPanel(GameObject panel)
    {
        // A request during a transition is ignored, not queued.
        if (!transitioning)
        {
            StartCoroutine(Transition(panel));
        }
    }

    private IEnumerator Transition(GameObject panel)
    {
        transitioning = true;
        var currentPanel = currentPanelOpened.GetComponent<UIPanel>();
        var newPanel = panel.GetComponent<UIPanel>();

        // Going to a sub-panel passes 0 then lastTime(); going back to the main panel swaps them.
        float cameraStartValue = 0f, cameraEndValue = cameraMoveCurve.lastTime();
        if (panel == mainMenuPanel)
        {
            cameraStartValue = cameraEndValue;
            cameraEndValue = 0f;
        }

        // Not yielded, so the camera move runs alongside the fade-out.
        StartCoroutine(pTween.RealtimeTo(cameraMoveCurve.lastTime(), cameraStartValue, cameraEndValue, delegate(float t)
        {
            cameraTransform.localPosition = new Vector3(0f, cameraMoveCurve.Evaluate(t), 0f);
        }));

        yield return StartCoroutine(pTween.RealtimeTo(panelFadeCurve.lastTime(), 0f, 1f, delegate(float t)
        {
            currentPanel.alpha = panelFadeCurve.Evaluate(t);
        }));

        currentPanelOpened.SetActive(false);

        // Zeroed before activation so the panel doesn't show at its old alpha before fading in.
        newPanel.alpha = 0f;
        panel.SetActive(true);

        yield return StartCoroutine(pTween.RealtimeTo(panelFadeCurve.lastTime(), 1f, 0f, delegate(float t)
        {
            newPanel.alpha = panelFadeCurve.Evaluate(t);
        }));

        currentPanelOpened = panel;
        transitioning = false;
    }

    public void OpenSettingsPanel()
    {
        OpenPanel(settingsMenuPanel);
    }

    public void BackButtonToMenuPressed()
    {
        OpenPanel(mainMenuPanel);
    }

    // called by MainMenuPanel when a new game is started
    public void OpenSaveGamePanel()
    {
        OpenPanel(loadMenuPanel.gameObject);
    }
}
