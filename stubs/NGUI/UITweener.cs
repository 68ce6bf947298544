// Stand-in for NGUI's UITweener (no NGUI here): moves a factor 0..1 over duration in Update (after delay), samples it through method and animationCurve, then disables itself and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public Method method = Method.Linear;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor = 0f;
	int mDirection = 1;
	bool mStarted;
	float mDelayLeft;

	protected void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) return;
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}
		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
		bool finished = mDirection > 0 ? mFactor >= 1f : mFactor <= 0f;
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, finished);
		if (finished)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) val = val * val;
		else if (method == Method.EaseOut) val = 1f - (1f - val) * (1f - val);
		else if (method == Method.EaseInOut) val = val * val * (3f - 2f * val);
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val, isFinished);
	}

	/// <summary>Goes back to the start of the current direction (0 when playing forward, 1 in reverse) and waits out delay again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection > 0 ? 0f : 1f;
		Sample(mFactor, false);
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mDirection = forward ? 1 : -1;
		enabled = true;
	}

	/// <summary>Sets the tweened property for a curve-mapped factor.</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);
}
