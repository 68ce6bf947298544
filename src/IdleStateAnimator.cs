/*
 * Plays randomised idle body animations on a Spine skeleton, chosen by the character's current
 * mood. When random idle is on, FindNextAnim picks a clip from the list for the mood read from the
 * TalkStateAnimator. It then starts a coroutine that plays that clip, loops the list's first clip
 * for a few seconds and calls FindNextAnim again, so selection keeps cycling until coroutines are
 * stopped. Entering the state subscribes to heading changes and exiting unsubscribes and stops the
 * cycle, so enter and exit calls must stay paired.
 */
using UnityEngine;
using System.Collections;
using Spine;

public class IdleStateAnimator : CharacterStateAnimator
{
	public bool usingRandomIdle;

	[System.Serializable]
	public class IdleAnim
	{
		public bool repeat;
		public string Name;
		[HideInInspector]
		public float Length;
	}

	public IdleAnim[] Neutral;
	public IdleAnim[] Happy;
	public IdleAnim[] Sad;
	public IdleAnim[] Angry;
	public IdleAnim[] Confused;
	public IdleAnim[] Suspicious;
	public IdleAnim[] Excited;
	public IdleAnim[] Intrigued;
	public IdleAnim[] Relieved;
	public IdleAnim[] Scared;
	public IdleAnim[] Thinking;
	[HideInInspector]
	public string currentMood;
	[HideInInspector]
	public string currentAnimName;
	[HideInInspector]
	public float currentLength;
	[HideInInspector]
	public bool currentLoop;
	private string lastAnim;
	public IdleAnim[] currentAnimList;
	public IdleAnim currentAnim;

	private bool mCanAnimateIdle = true;
	public bool canAnimateIdle
	{
		get
		{
			return mCanAnimateIdle;
		}

		set
		{
			// Only a change from true to false on an active object stops the running cycle.
			// Setting the flag back to true does not restart it until FindNextAnim is called.
			if (!value && mCanAnimateIdle && gameObject.activeInHierarchy)
			{
				StopAllCoroutines();
			}

			mCanAnimateIdle = value;
		}
	}
	private SpineBodyAnimator spineBodyAnimator;

	private const string lowActivityStateName = "Low_activity_state";
	private const string highActivityStateName = "High_activity_state";

	private const int lowActivityStateCount = 2;
	private const int highActivityStateCount = 1;
	
	private const int lowClipPlayedThresholdCount = 6;
	private int lowClipPlayedCount;

	protected override string GetSpritePath()
	{
		return "IdleSprite";
	}

	public override void OnStateEnter()
	{
		spineBodyAnimator = transform.GetComponentInChildren<SpineBodyAnimator>();

		// Loop play animation to add variation
		// Select a random one
		// Play the one from the beginning
		// Once it is complete, start again
		// Exit when we're told to transition to another state
		characterHeading.onHeadingChanged += OnHeadingChanged;
		FindNextAnim();

	}

	public override void OnStateUpdate()
	{
	}

	public override void OnStateExit()
	{
		StopAllCoroutines();
		lowClipPlayedCount = 0;
		characterHeading.onHeadingChanged -= OnHeadingChanged;
	}
		
	public void SetBodyMood(string mood)
	{
		currentMood = mood;

		StopAllCoroutines();
		FindNextAnim();
	}

	public void FindNextAnim()
	{
		if (usingRandomIdle)
		{
			// Needs a Character and a TalkStateAnimator on the same object. While the character is
			// carrying, or idle animation is blocked, no coroutine is started and the cycle ends.
			if (canAnimateIdle && !transform.GetComponent<Character>().isCarrying)
			{
				currentMood = transform.GetComponent<TalkStateAnimator>().currentMoodString;

				if (currentMood == "Neutral")
				{
					currentAnimList = Neutral;
				}
				else if (currentMood == "Happy")
				{
					currentAnimList = Happy;
				}
				else if (currentMood == "Sad")
				{
					currentAnimList = Sad;
				}
				else if (currentMood == "Angry")
				{
					currentAnimList = Angry;
				}
				else if (currentMood == "Confused")
				{
					currentAnimList = Confused;
				}
				else if (currentMood == "Suspicious")
				{
					currentAnimList = Suspicious;
				}
				else if (currentMood == "Excited")
				{
					currentAnimList = Excited;
				}
				else if (currentMood == "Intrigued")
				{
					currentAnimList = Intrigued;
				}
				else if (currentMood == "Relieved")
				{
					currentAnimList = Relieved;
				}
				else if (currentMood == "Scared")
				{
					currentAnimList = Scared;
				}
				else if (currentMood == "Thinking")
				{
					currentAnimList = Thinking;
				}
				else
				{
					// Any mood string not matched above falls back to the Neutral list.
					currentAnimList = Neutral;
				}
				if (currentAnimList.Length != 0)
				{
					currentAnim = currentAnimList [Random.Range (0, currentAnimList.Length)];
					currentAnimName = currentAnim.Name;

					if (currentAnim.repeat)
					{
						// The int overload excludes the upper bound, so a clip repeats 1 to 4
						// times; a 1.5 s clip drawn 3 times gives currentLength 4.5.
						int multipleRepeat = Random.Range(1, 5);
						
						currentLength = multipleRepeat * currentAnim.Length; 
						currentLoop = true;
					}
					else
					{
						currentLength = currentAnim.Length;
						currentLoop = false;
					}
				}
				else
				{
					// If the mood's list is empty, a looping "Idle_E" with a 2-second length is
					// used instead.
					currentAnimName = "Idle_E";
					currentLength = 2f;
					currentLoop = true;
				}
				StartCoroutine(PlayIdleAnimations(currentAnimName, currentLoop, currentLength));
			}
		}
	}

	private System.Collections.IEnumerator PlayIdleAnimations(string Anim, bool Loop, float AnimLength)
	{
		if (canAnimateIdle)
		{
			if (spineBodyAnimator != null)
			{
				// Waits in 0.25-second steps until the skeleton has an animation state, because
				// clearing tracks needs one.
				while (spineBodyAnimator.skeletonAnim.state == null)
				{
					yield return new WaitForSeconds(0.25f);
				}
				spineBodyAnimator.skeletonAnim.state.ClearTracks();
				spineBodyAnimator.animateCharacter(0, Anim, Loop);
				SkeletonData skeletonD = spineBodyAnimator.skeletonAnim.skeleton.data;
				// The length passed in is replaced by the clip's duration from the skeleton data,
				// so the wait below lasts one pass of the clip.
				AnimLength = skeletonD.FindAnimation(Anim).duration;


				// WaitForSeconds is already scaled, so the clip plays through at any time scale.
				yield return new WaitForSeconds(AnimLength);
				
				// The int overload gives a rest phase of 5 to 9 whole seconds.
				currentLength = Random.Range(5, 10);

				// The rest clip is the first entry of the current list. If that list is empty, it
				// is the first Neutral entry, or "Idle_E" when Neutral is empty too.
				if (currentAnimList == null || currentAnimName == null)
				{
					currentAnimName = "Idle_E";
				}
				else if (currentAnimList.Length != 0)
				{
					currentAnimName = currentAnimList[0].Name;
				}
				else
				{
					currentAnimList = Neutral;
					currentAnimName = currentAnimList.Length != 0 ? currentAnimList[0].Name : "Idle_E";
				}

				lastAnim = currentAnimName;
				spineBodyAnimator.skeletonAnim.state.ClearTracks();
				spineBodyAnimator.animateCharacter(0, currentAnimName, true);
				
				yield return new WaitForSeconds(currentLength);
				// Calling FindNextAnim here keeps the cycle going by starting a fresh coroutine
				// instead of looping inside this one.
				FindNextAnim();

			}
		}
	}

	public void OnHeadingChanged()
	{
		// Any heading change cancels the running cycle. In random mode the cycle restarts with the
		// stored name, loop flag and length, but only after a clip has reached its rest phase and
		// set lastAnim. Otherwise the fields are reset to "Idle_E" and nothing is played.
		StopAllCoroutines();
		if (usingRandomIdle == false)
		{
			if (lastAnim != null && lastAnim != currentAnim.ToString())
			{
				currentAnimName = "Idle_E";
				currentLength = 2f;
				currentLoop = true;
			}
		}
		else
		{
			if (lastAnim != null && canAnimateIdle)
			{
				if (lastAnim != currentAnim.ToString())
				{
					StartCoroutine(PlayIdleAnimations(currentAnimName, currentLoop, currentLength));
				}


			}
		}
	}
}
