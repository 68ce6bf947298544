/*
 * Shows the reset-save message only when a current save game exists.
 */
using UnityEngine;

public class SaveGameResetter : MonoBehaviour {

	public void CreateMessage()
    {
        if (SaveGameInfoHandler.instance.hasCurrentSaveGame)
        {
            ResetSaveGameMessage.CreateMessage();
        }

    }
}
