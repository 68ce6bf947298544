using UnityEngine;

/// <summary>
/// A sound effect played through this object's AudioSource: one of its clips at random, with a
/// random volume and pitch from the ranges, scaled by the sound-effects setting.
/// </summary>
public class SoundSource : MonoBehaviour
{
	public AudioClip[] clips;
	[Range(0, 1)] public float minVolume = 1f;
	[Range(0, 1)] public float maxVolume = 1f;
	public float minPitch = 1f;
	public float maxPitch = 1f;

	AudioSource source;

	AudioSource Source
	{
		get
		{
			if (source == null)
			{
				source = GetComponent<AudioSource>();
				if (source == null)
				{
					source = gameObject.AddComponent<AudioSource>();
				}
			}
			return source;
		}
	}

	public void PlaySound()
	{
		if (clips == null || clips.Length == 0)
		{
			return;
		}
		PlaySound(clips[Random.Range(0, clips.Length)], Random.Range(minVolume, maxVolume), Random.Range(minPitch, maxPitch));
	}

	public void PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip == null)
		{
			return;
		}
		AudioSource audioSource = Source;
		audioSource.clip = clip;
		audioSource.volume = volume * NGUITools.soundVolume;
		audioSource.pitch = pitch;
		audioSource.Play();
	}

	public void Stop()
	{
		if (source != null)
		{
			source.Stop();
		}
	}
}
