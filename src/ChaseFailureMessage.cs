/*
 * Carries a failure count across scene loads. Each CreateMessage call replaces the previous object
 * with a new one that survives loading, and GetMessage returns it, or null before any exists.
 */
using UnityEngine;

public class ChaseFailureMessage : MonoBehaviour
{
	public int timesFailed;

	private static ChaseFailureMessage message;

	public static void CreateMessage(int timesFailed)
	{
		if (message != null)
		{
			Destroy(message.gameObject);
		}

		GameObject holder = new GameObject("ChaseFailureMessage");
		
		message = holder.AddComponent<ChaseFailureMessage>();
		message.timesFailed = timesFailed;
		
		DontDestroyOnLoad(holder);
	}

	public static ChaseFailureMessage GetMessage()
	{
		return message;
	}
}
