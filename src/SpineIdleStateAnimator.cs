/*
 * Drives a Spine character's idle loop. While idle, a coroutine picks an idle clip, plays it
 * looping on track 0, waits one clip length, and picks again. Six low-activity clips are followed
 * by one high-activity clip, and each clip name ends in E or W to match the heading. A heading
 * change restarts the loop so the direction updates at once.
 */
using UnityEngine;
using System.Collections;

public class SpineIdleStateAnimator : CharacterStateAnimator
{
	private const string lowActivityStateName = "Low_activity_state";
	private const string highActivityStateName = "High_activity_state";
	
	/// <summary>
	/// These counts are the exclusive upper bound of Random.Range, so low clips are numbered 0 or 1
	/// and the high clip is always 0.
	/// </summary>
	private const int lowActivityStateCount = 2;
	private const int highActivityStateCount = 1;
	
	private const int lowClipPlayedThresholdCount = 6;

	private int lowClipPlayedCount = 0;

	private SpineBodyAnimator spineBodyanim;
	private Transform bodyObj;
	private Transform headObj;
		
	public override void Awake()
	{
		bodyObj = transform.Find("CharacterBody").GetComponent<Transform>();
		headObj = transform.Find("CharacterHead").GetComponent<Transform>();
		
		spineBodyanim = bodyObj.GetComponent<SpineBodyAnimator>();
		
		base.Awake();
	}
	
	protected override string GetSpritePath()
	{
		return "IdleSprite";
	}

	public override void OnStateEnter()
	{
		StartCoroutine(PlayIdleAnimations());
		characterHeading.onHeadingChanged += OnHeadingChanged;
	}
	
	public override void OnStateUpdate()
	{
	}
	
	public override void OnStateExit()
	{
		StopAllCoroutines();
		// Reset so the next idle entry starts with low-activity clips again.
		lowClipPlayedCount = 0;
		characterHeading.onHeadingChanged -= OnHeadingChanged;
	}
	
	private IEnumerator PlayIdleAnimations()
	{
		while(true)
		{
			// Heading values below 4 map to E and the rest to W. For example, heading 2 gives
			// "_E".
			string direction = "_" + (characterHeading.heading < 4 ? "E" : "W");
			string stateName;
			
			if(lowClipPlayedCount < lowClipPlayedThresholdCount)
			{
				stateName = lowActivityStateName;
				stateName += "_" + Random.Range(0, lowActivityStateCount);
				lowClipPlayedCount++;
			}
			else
			{
				stateName = highActivityStateName;
				stateName += "_" + Random.Range(0, highActivityStateCount);
				lowClipPlayedCount = 0;
			}
			
			// For example, low clip 1 facing west gives "Low_activity_state_1_W".
			stateName += direction;
			
			currentAnimationStateName = stateName;
			spineBodyanim.animateCharacter(0, stateName, true);
			
			// Waits for the clip to play through before the next pick.
			yield return new WaitForSeconds(spineBodyanim.skeletonAnim.skeleton.data.FindAnimation(stateName).duration);
		}
	}
	
	private void OnHeadingChanged()
	{
		// Restarts with the new direction. The count is not reset, so the six-then-one rhythm
		// carries on.
		StopAllCoroutines();
		StartCoroutine(PlayIdleAnimations());
	}
}
