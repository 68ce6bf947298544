// Stand-in for the Unigayo 2D lipsync library (no Unigayo here): a Lipsync2DAnimator plays a mouth-shape sequence for a length of game time, showing the mood's mouth sprites on its SpriteRenderer.
using System.Collections.Generic;
using UnityEngine;

namespace Unigayo
{
	/// Mouth shapes (indices into a mood's mouths) at a fixed frame rate.
	public class LipsyncSequence
	{
		public int[] shapes = new int[0];
		public float frameRate = 10f;
		public float length { get { return shapes.Length / frameRate; } }
	}

	/// Named moods, each a set of mouth sprites; mouth 0 is the closed mouth.
	public class MouthSet : ScriptableObject
	{
		[System.Serializable]
		public class Mood
		{
			public string name;
			public Sprite[] mouths = new Sprite[0];
		}

		public List<Mood> moods = new List<Mood>();

		public Mood Find(string mood)
		{
			return moods.Find(m => m.name == mood);
		}

		public bool HasMood(string mood)
		{
			return Find(mood) != null;
		}
	}

	public class Lipsync2DAnimator : MonoBehaviour
	{
		public MouthSet mouthSet;
		public float shapeRate = 10f; // mouth changes per second when playing without a sequence
		public string mood;
		public bool isPlaying;
		public float length;
		public float time;
		public int mouth;
		LipsyncSequence sequence;

		/// Plays for duration seconds, or the sequence's own length when duration is 0 or less.
		public void Play(LipsyncSequence sequence, float duration, string mood)
		{
			this.sequence = sequence;
			length = duration > 0f || sequence == null ? duration : sequence.length;
			time = 0f;
			isPlaying = length > 0f;
			SetMood(mood);
		}

		public void Stop()
		{
			isPlaying = false;
			ShowMouth();
		}

		public void SetMood(string mood)
		{
			this.mood = mood;
			ShowMouth();
		}

		void Update()
		{
			if (!isPlaying)
			{
				return;
			}
			time += Time.deltaTime;
			if (time >= length)
			{
				Stop();
				return;
			}
			ShowMouth();
		}

		// Picks the mouth for the current time (closed when not playing) and shows its sprite.
		void ShowMouth()
		{
			MouthSet.Mood set = mouthSet == null ? null : mouthSet.Find(mood);
			int count = set == null ? 0 : set.mouths.Length;
			int shape = 0;
			if (isPlaying && sequence != null && sequence.shapes.Length > 0)
			{
				shape = sequence.shapes[Mathf.Min((int)(time * sequence.frameRate), sequence.shapes.Length - 1)];
			}
			else if (isPlaying)
			{
				shape = 1 + (int)(time * shapeRate);
			}
			mouth = shape == 0 || count < 2 ? 0 : 1 + (shape - 1) % (count - 1);
			SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
			if (count > 0 && spriteRenderer != null)
			{
				spriteRenderer.sprite = set.mouths[mouth];
			}
		}
	}
}
