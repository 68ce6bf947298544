// Stand-in for UnityEngine's audio (no Unity here): a source "plays" a clip for its length in time, printing "audio: <clip>" at each start.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// Length in seconds.
		public float length = 1f;
	}

	public static class AudioListener
	{
		/// While true no audio source advances.
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		/// Playback position of clip in seconds.
		public float time;
		bool playing, paused;
		float delay;	// seconds left before a delayed Play starts
		float oneShotLeft;	// seconds left of the longest PlayOneShot

		public bool isPlaying { get { return (playing && !paused && delay <= 0f) || oneShotLeft > 0f; } }

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float seconds)
		{
			if (clip == null) return;
			playing = true;
			paused = false;
			time = 0f;
			delay = seconds;
			if (delay <= 0f) Host.Print("audio: " + clip.name);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip == null) return;
			oneShotLeft = Mathf.Max(oneShotLeft, clip.length / Mathf.Max(Mathf.Abs(pitch), 0.0001f));
			Host.Print("audio: " + clip.name);
		}

		public void Stop()
		{
			playing = paused = false;
			time = delay = oneShotLeft = 0f;
		}

		public void Pause() { paused = true; }

		/// Plays clip from a temporary object at position, destroyed when the clip ends.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
			if (clip == null) return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go, clip.length);
		}

		// Audio runs in real time (Time.timeScale does not slow it), pitch scales its speed.
		internal override void EngineUpdate(float dt)
		{
			if (AudioListener.pause) return;
			dt = Time.unscaledDeltaTime;
			float step = dt * Mathf.Abs(pitch);
			oneShotLeft = Mathf.Max(0f, oneShotLeft - dt);
			if (!playing || paused || clip == null) return;
			if (delay > 0f)
			{
				delay -= dt;
				if (delay <= 0f) Host.Print("audio: " + clip.name);
				return;
			}
			time += step;
			if (time < clip.length) return;
			if (loop && clip.length > 0f) time %= clip.length;
			else Stop();
		}
	}
}
