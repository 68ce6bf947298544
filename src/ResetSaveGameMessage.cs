using UnityEngine;

/// <summary>
/// A note, kept across scene loads, asking to empty the current save game. It is carried out by
/// the first SaveGameInfoHandler there is, then goes.
/// </summary>
public class ResetSaveGameMessage : MonoBehaviour
{
	public static void CreateMessage()
	{
		GameObject holder = new GameObject("ResetSaveGameMessage");
		holder.AddComponent<ResetSaveGameMessage>();
		DontDestroyOnLoad(holder);
	}

	void Update()
	{
		if (SaveGameInfoHandler.instance != null)
		{
			SaveGameInfoHandler.instance.ResetCurrentSaveGame();
			Destroy(gameObject);
		}
	}
}
