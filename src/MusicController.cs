using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Adaptive music: one looping stem per mood, all started together, with only the current mood's
/// stem audible. Changing mood fades between stems; while any duck token is held (conversations)
/// the music plays at duckVolume. Silent while music is switched off.
/// </summary>
public class MusicController : MonoBehaviour
{
	public static MusicController playingInstance { get; private set; }

	[System.Serializable]
	public class Mood
	{
		public string name;
		public AudioClip clip;
	}

	public List<Mood> moods = new List<Mood>();
	public string startMood;
	[Range(0, 1)] public float volume = 1f;
	[Range(0, 1)] public float duckVolume = 0.4f;
	// Volume change per second while fading.
	public float fadeSpeed = 1f;

	string currentMood;
	TokenCounter duckCounter = new TokenCounter();
	List<AudioSource> stems = new List<AudioSource>();

	void Awake()
	{
		playingInstance = this;
		currentMood = string.IsNullOrEmpty(startMood) && moods.Count > 0 ? moods[0].name : startMood;
		foreach (Mood mood in moods)
		{
			AudioSource stem = gameObject.AddComponent<AudioSource>();
			stem.clip = mood.clip;
			stem.loop = true;
			stem.volume = TargetVolume(mood);
			stem.Play();
			stems.Add(stem);
		}
	}

	public TokenCounter.Token AddDuckToken()
	{
		return duckCounter.AddToken();
	}

	public void RemoveDuckToken(TokenCounter.Token token)
	{
		duckCounter.RemoveToken(token);
	}

	/// <summary>
	/// An unknown mood name is logged and leaves the music as it is.
	/// </summary>
	public void ChangeMood(string mood)
	{
		if (moods.Find(m => m.name == mood) == null)
		{
			Debug.LogWarning("MusicController: no mood named " + mood);
			return;
		}
		currentMood = mood;
	}

	float TargetVolume(Mood mood)
	{
		if (!MusicPlayer.musicEnabled || mood.name != currentMood)
		{
			return 0f;
		}
		return duckCounter.Empty ? volume : volume * duckVolume;
	}

	void Update()
	{
		for (int i = 0; i < stems.Count; i++)
		{
			stems[i].volume = Mathf.MoveTowards(stems[i].volume, TargetVolume(moods[i]), fadeSpeed * Time.unscaledDeltaTime);
		}
	}
}
