using UnityEngine;

/// <summary>
/// Carries the name of the scene being left across the load, so the next scene's iris opens on the
/// door leading back. A new message replaces the previous one.
/// </summary>
public class CameFromSceneMessage : MonoBehaviour
{
	public string sceneName;

	private static CameFromSceneMessage message;

	public static void CreateMessage(string sceneName)
	{
		if (message != null)
		{
			Destroy(message.gameObject);
		}
		GameObject holder = new GameObject("CameFromSceneMessage");
		message = holder.AddComponent<CameFromSceneMessage>();
		message.sceneName = sceneName;
		DontDestroyOnLoad(holder);
	}

	public static CameFromSceneMessage GetMessage()
	{
		return message;
	}
}
