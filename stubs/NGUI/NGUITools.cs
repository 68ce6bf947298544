// Stand-in for NGUI's NGUITools (no NGUI here): activation, adding prefab children and playing UI sounds at the "Sound" pref volume.
using UnityEngine;

public static class NGUITools
{
	/// <summary>UI sound volume 0..1, kept in pref "Sound" (default 1).</summary>
	public static float soundVolume
	{
		get { return PlayerPrefs.GetFloat("Sound", 1f); }
		set { PlayerPrefs.SetFloat("Sound", value); }
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>An instance of prefab under parent, at local zero with unit scale, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>Plays clip once on an AudioSource of the main camera at volume * soundVolume; nothing when that is too quiet.</summary>
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		volume *= soundVolume;
		if (clip == null || volume <= 0.01f) return null;
		Camera cam = Camera.main;
		if (cam == null)
		{
			AudioSource.PlayClipAtPoint(clip, Vector3.zero, volume);
			return null;
		}
		AudioSource source = cam.GetComponent<AudioSource>();
		if (source == null) source = cam.gameObject.AddComponent<AudioSource>();
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
		return source;
	}
}
