/*
 * Loads the "PrologueTitleCard" scene as soon as this component starts.
 */
using UnityEngine;

public class GoToScene : MonoBehaviour {
	
    void Start () {
        Application.LoadLevel("PrologueTitleCard");
	}

    void Update () {
	
	}
}
