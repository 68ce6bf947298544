using UnityEngine;
using Spine;
using Spine.Unity;

/// <summary>
/// Plays Spine clips on the body's layers. The layer is the Spine track: 0 the whole body, 1 legs,
/// 2 torso, 3 eyebrows, 4 pupils; a part layer plays over the whole-body clip.
/// </summary>
public class SpineBodyAnimator : MonoBehaviour
{
	// The whole-body clip played again when the skeleton is rebuilt.
	public string cachedAnim;

	private SkeletonAnimation mSkeletonAnim;

	public SkeletonAnimation skeletonAnim
	{
		get
		{
			if (mSkeletonAnim == null)
			{
				mSkeletonAnim = GetComponent<SkeletonAnimation>();
				if (mSkeletonAnim == null)
				{
					mSkeletonAnim = GetComponentInChildren<SkeletonAnimation>();
				}
			}
			return mSkeletonAnim;
		}
	}

	void Start()
	{
		if (skeletonAnim != null)
		{
			skeletonAnim.OnAnimationRebuild += OnSkelRebuild;
		}
	}

	/// <summary>
	/// A looping clip already looping on the layer carries on, so callers may ask every frame.
	/// </summary>
	public void animateCharacter(int layer, string clip, bool loop)
	{
		SkeletonAnimation skeleton = skeletonAnim;
		if (skeleton == null || skeleton.state == null)
		{
			Debug.LogWarning(name + " has no skeleton to play " + clip);
			return;
		}
		TrackEntry current = skeleton.state.GetCurrent(layer);
		if (loop && current != null && current.Loop && current.Animation.Name == clip)
		{
			return;
		}
		skeleton.state.SetAnimation(layer, clip, loop);
	}

	public void UpdateCachedAnim(string clip)
	{
		cachedAnim = clip;
	}

	private void OnSkelRebuild(SkeletonRenderer skeletonRenderer)
	{
		if (!string.IsNullOrEmpty(cachedAnim))
		{
			animateCharacter(0, cachedAnim, true);
		}
	}
}
