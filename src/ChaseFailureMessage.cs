/*
 * Carries a failure count across scene loads. Each CreateMessage call makes a new object that
 * survives loading, and GetMessage returns the latest one, or null before any exists.
 */
using UnityEngine;

public class ChaseFailureMessage : MonoBehaviour
{
	public int timesFailed;

	private static ChaseFailureMessage message;

	public static void CreateMessage(int timesFailed)
	{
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
