/*
 * Sets the chosen scene as the first save slot's last level, then loads a save under a fixed name.
 */
using UnityEngine;

public class OnClickGoToScene : MonoBehaviour
{
    public string sceneName;

    public void GoToScene()
    {
        SaveGameInfoHandler.instance.saveGameInfos[0].lastLevel = sceneName;
        SaveGameInfoHandler.instance.LoadGame("UnusedSaveGame0");
    }
}
