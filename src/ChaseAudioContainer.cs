/*
 * A scene-wide set of named sound categories, reached through the static instance set in Awake.
 * PlaySoundFromCategory plays a category's next clip at a random volume on a pooled "Default"
 * audio player. A coroutine then moves that player to the anchor each frame until playback stops,
 * and finally frees the category. A category plays at most one sound at a time; requests made
 * while it plays are dropped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChaseAudioContainer : MonoBehaviour 
{
	public static ChaseAudioContainer instance { get; private set; }

	public List<Category> categories = new List<Category>();

	void Awake()
	{
		instance = this;

		foreach(Category c in categories)
		{
			c.isPlaying = false;
		}
	}


	private AudioClip GetSequentialClip(string categoryName)
	{
		// categoryName must match an entry, because List.Find returns null when none matches.
		return categories.Find( c => c.name == categoryName).GetClipSequential();
	}


	public void PlaySoundFromCategory(string categoryName, Transform anchor)
	{
		Category category = categories.Find( c => c.name == categoryName);

		if(category.isPlaying){ return; }

		AudioPlayer player;
		if(AudioPool.GetAudioPlayer(out player, "Default"))
		{
			category.isPlaying = true;

			AudioClip clip = GetSequentialClip(categoryName);
			float volume = Random.Range(category.minVolume, category.maxVolume);
			player.Play(clip, volume, 1.0f);

			StartCoroutine(WhilePlayingPositionAudioPlayer(category, anchor, player));
		}

	}


	IEnumerator WhilePlayingPositionAudioPlayer(Category category, Transform anchor, AudioPlayer player)
	{
		Transform playerTransform = player.transform;

		while(player.GetComponent<AudioSource>().isPlaying)
		{
			// a destroyed anchor leaves the player where it last was
			if(anchor != null){ playerTransform.position = anchor.position; }
			yield return 0;
		}

		category.isPlaying = false;
	}

	[System.Serializable]
	public class Category
	{
		public string name;
		private int playbackCounter;
		public AudioClip[] clips;

		[Range(0.0f, 1.0f)] public float minVolume = 0.4f;
		[Range(0.0f, 1.0f)] public float maxVolume = 0.7f;

		public AudioClip GetClipSequential()
		{
			// The counter rises before indexing, so three clips play in the order 1, 2, 0, 1 and
			// so on; clips must not be empty.
			playbackCounter ++; 
			return clips[playbackCounter % clips.Length];
		}

		public bool isPlaying { get; set; }
	}
}
