using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Coroutine tweens: the callback gets the tweened value once per frame, from the start value on
/// the first frame to exactly the end value on the last.
/// </summary>
public static class pTween
{
	/// <summary>
	/// From 0 to 1 over duration seconds of game time.
	/// </summary>
	public static IEnumerator To(float duration, Action<float> callback)
	{
		return Run(duration, 0f, 1f, callback, false);
	}

	public static IEnumerator To(float duration, float from, float to, Action<float> callback)
	{
		return Run(duration, from, to, callback, false);
	}

	/// <summary>
	/// Runs on unscaled time, so it also plays while the game is paused (timeScale 0).
	/// </summary>
	public static IEnumerator RealtimeTo(float duration, float from, float to, Action<float> callback)
	{
		return Run(duration, from, to, callback, true);
	}

	static IEnumerator Run(float duration, float from, float to, Action<float> callback, bool realtime)
	{
		float t = 0f;
		while (t < duration)
		{
			callback(Mathf.Lerp(from, to, t / duration));
			yield return null;
			t += realtime ? Time.unscaledDeltaTime : Time.deltaTime;
		}
		callback(to);
	}
}
