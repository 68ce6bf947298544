using UnityEngine;

/// <summary>
/// Loops one music track on this object's AudioSource, silent while music is switched off.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
	public const string musicEnabledKey = "MusicEnabled";

	static bool? enabled;

	/// <summary>
	/// The music setting for every player, read from the "MusicEnabled" pref (on by default) until
	/// the settings menu sets it.
	/// </summary>
	public static bool musicEnabled
	{
		get
		{
			if (enabled == null)
			{
				enabled = PlayerPrefs.GetInt(musicEnabledKey, 1) == 1;
			}
			return enabled.Value;
		}
		set { enabled = value; }
	}

	public AudioClip music;
	[Range(0, 1)] public float volume = 1f;

	AudioSource source;

	void Awake()
	{
		source = GetComponent<AudioSource>();
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
		}
		source.clip = music;
		source.loop = true;
		source.volume = musicEnabled ? volume : 0f;
		source.Play();
	}

	void Update()
	{
		source.volume = musicEnabled ? volume : 0f;
	}
}
