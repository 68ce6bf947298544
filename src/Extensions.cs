using UnityEngine;
using System.Collections.Generic;

public static class Extensions
{
	/// <summary>
	/// Time of the curve's last key, 0 for a curve without keys.
	/// </summary>
	public static float lastTime(this AnimationCurve curve)
	{
		Keyframe[] keys = curve.keys;
		return keys.Length == 0 ? 0f : keys[keys.Length - 1].time;
	}

	/// <summary>
	/// Shuffles the list in place, every order equally likely.
	/// </summary>
	public static void FisherYatesShuffle<T>(this List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T swap = list[i];
			list[i] = list[j];
			list[j] = swap;
		}
	}
}
