using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools of AudioPlayers by category name, kept under one object that survives scene loads. A
/// category grows up to maxPlayersPerCategory voices; when all of them are playing, no player is
/// handed out.
/// </summary>
public static class AudioPool
{
	public const int maxPlayersPerCategory = 8;

	static Transform root;
	static Dictionary<string, List<AudioPlayer>> pools = new Dictionary<string, List<AudioPlayer>>();

	/// <summary>
	/// Plays the clip once at the position on a "Default" voice; dropped when none is free.
	/// </summary>
	public static void PlayAudio(AudioClip clip, Vector3 position, float volume)
	{
		AudioPlayer player;
		if (clip != null && GetAudioPlayer(out player, "Default"))
		{
			player.transform.position = position;
			player.Play(clip, volume, 1f);
		}
	}

	public static bool GetAudioPlayer(out AudioPlayer player, string category)
	{
		if (root == null)
		{
			GameObject rootObject = new GameObject("AudioPool");
			Object.DontDestroyOnLoad(rootObject);
			root = rootObject.transform;
			pools.Clear();
		}

		List<AudioPlayer> pool;
		if (!pools.TryGetValue(category, out pool))
		{
			pool = new List<AudioPlayer>();
			pools[category] = pool;
		}

		player = pool.Find(p => p.IsFree);
		if (player == null && pool.Count < maxPlayersPerCategory)
		{
			GameObject playerObject = new GameObject(category + "AudioPlayer" + pool.Count, typeof(AudioSource));
			playerObject.transform.parent = root;
			player = playerObject.AddComponent<AudioPlayer>();
			pool.Add(player);
		}
		return player != null;
	}
}
