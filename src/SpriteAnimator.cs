using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Plays sprite-sheet clips by name through the object's legacy Animation, for a set time, and
/// reports when that time is up.
/// </summary>
public class SpriteAnimator : MonoBehaviour
{
	// Added to the Animation at Start, so a prefab can carry its own clips.
	public AnimationClip[] clips = new AnimationClip[0];
	public float framesPerSecond = 12f;

	private Animation spriteAnimation;
	private Coroutine playing;

	/// <summary>
	/// Public so a caller can ready a freshly made animator before Play in the same frame; only the
	/// first call does anything.
	/// </summary>
	public void Start()
	{
		if (spriteAnimation != null)
		{
			return;
		}
		spriteAnimation = GetComponent<Animation>();
		if (spriteAnimation == null)
		{
			spriteAnimation = gameObject.AddComponent<Animation>();
		}
		foreach (AnimationClip clip in clips)
		{
			if (clip != null)
			{
				spriteAnimation.AddClip(clip, clip.name);
			}
		}
	}

	/// <summary>
	/// A single pass is stretched over length; a loop runs at the clip's own speed until stopped.
	/// onEnd runs after length seconds either way, unless the clip is stopped or replaced first.
	/// </summary>
	public void Play(string clipName, float length, bool loop, int startFrame, Action onEnd = null)
	{
		Start();
		Stop();

		var state = spriteAnimation[clipName];
		if (state == null)
		{
			Debug.LogWarning(name + " has no sprite animation " + clipName);
		}
		else
		{
			state.wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
			state.speed = (!loop && length > 0f) ? state.length / length : 1f;
			spriteAnimation.Play(clipName);
			state.time = startFrame / framesPerSecond;
		}
		playing = StartCoroutine(EndAfter(length, onEnd));
	}

	public void Stop()
	{
		if (playing != null)
		{
			StopCoroutine(playing);
			playing = null;
		}
		if (spriteAnimation != null)
		{
			spriteAnimation.Stop();
		}
	}

	private IEnumerator EndAfter(float length, Action onEnd)
	{
		yield return new WaitForSeconds(length);
		playing = null;
		if (onEnd != null)
		{
			onEnd();
		}
	}
}
