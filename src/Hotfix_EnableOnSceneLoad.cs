/*
 * Each frame, decides whether the game is in puzzle mode from the main camera's position and the
 * pause menu state, and while it is, turns on the exit-puzzle button. Start must find the pause
 * menu and the exit button by tag before Update uses them.
 */
using UnityEngine;

public class Hotfix_EnableOnSceneLoad : MonoBehaviour {

    public Vector3 puzzleCameraPosition;
    [HideInInspector]
    public bool InPuzzleMode;

    PauseMenuController m_PauseMenuControllerScript;
    GameObject m_ExitPuzzleMenuButton;
	// Use this for initialization
	void Start () 
    {
        m_PauseMenuControllerScript = GameObject.FindGameObjectWithTag("PauseMenu").GetComponent<PauseMenuController>();
        m_ExitPuzzleMenuButton = GameObject.FindGameObjectWithTag("UIPuzzleExitButton");
        InPuzzleMode = false;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Unity's Vector3 equality is approximate, so a camera within a tiny distance of
        // puzzleCameraPosition also counts as being at the puzzle spot.
        if(GameObject.FindGameObjectWithTag("MainCamera").transform.position == puzzleCameraPosition && m_PauseMenuControllerScript.opened == false)
        {
            InPuzzleMode = true;
        }
        else
        {
            InPuzzleMode = false;
        }
        if(InPuzzleMode)
        {
            // Enabling both the sprite and the BoxCollider makes the button visible and clickable.
            m_ExitPuzzleMenuButton.GetComponent<UI2DSprite>().enabled = true;
            m_ExitPuzzleMenuButton.GetComponent<BoxCollider>().enabled = true;

        }
	}
}
