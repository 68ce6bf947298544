using UnityEngine;

/// <summary>
/// One pooled one-shot voice: an AudioSource that AudioPool hands out while it is not playing.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioPlayer : MonoBehaviour
{
	AudioSource source;

	public bool IsFree
	{
		get { return !Source.isPlaying; }
	}

	AudioSource Source
	{
		get
		{
			if (source == null)
			{
				source = GetComponent<AudioSource>();
			}
			return source;
		}
	}

	/// <summary>
	/// The volume is scaled by the sound-effects setting.
	/// </summary>
	public void Play(AudioClip clip, float volume, float pitch)
	{
		Source.clip = clip;
		Source.volume = volume * NGUITools.soundVolume;
		Source.pitch = pitch;
		Source.Play();
	}
}
