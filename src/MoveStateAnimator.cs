/*
 * Animates a walking, running or carrying character on its Spine skeleton, choosing clips from
 * eight-entry name tables indexed by the CharacterHeading value. Track 0 holds the walk or run
 * clip and track 1 the carry clip. OnStateEnter subscribes to heading changes, and OnStateUpdate
 * calls the same handler. That handler picks the name, mirrors body and head through flipBody, and
 * restarts the tracks only when the name differs from oldAnimHeading. OnStateExit unsubscribes,
 * puts the idle clip on track 0, resets the head and clears oldAnimHeading.
 */
using UnityEngine;
using Spine;

[RequireComponent(typeof(CharacterAnimationController))]
public class MoveStateAnimator : CharacterStateAnimator
{
	private CharacterMover characterMover;
	private Character character;

	private const string facingDirectionName = "facingDirection";
	private const string neutralStateName = "neutral";

	private RuntimeAnimatorController controller;

	[HideInInspector]
	public bool isWalking = true;

	private Transform bodyAnimTransform;
	private Transform headTransform;
	[HideInInspector]
	public Spine.Unity.SkeletonAnimation bodyAnimator;

	private Vector3 cachedBodyScale;
	private Vector3 cachedBodyRotation;
	private Vector3 cachedHeadScale;
	private Vector3 cachedHeadRotation;

	private IdleStateAnimator idleStateAnim;

	/// <summary>
	/// Indexes follow the heading ints. SE and SW reuse the east and west clips, so heading 3 gives
	/// "Walk_E" and heading 5 gives "Walk_W".
	/// </summary>
	[HideInInspector]
	public string[] walkStateNames = { "Walk_N", "Walk_NE", "Walk_E", "Walk_E", "Walk_S", "Walk_W", "Walk_W", "Walk_NW" };
	/// <summary>
	/// Every heading uses the same "Run_E" clip, and only flipBody's mirroring changes which way it
	/// faces.
	/// </summary>
	private string[] runStateNames = { "Run_E", "Run_E", "Run_E", "Run_E", "Run_E", "Run_E", "Run_E", "Run_E" };
	private string[] carryStateNames = { "Carrying_N", "Carrying_NE", "Carrying_E", "Carrying_E", "Carrying_S", "Carrying_W", "Carrying_W", "Carrying_NW" };

	public string oldAnimHeading;
	private float notMovedDuration;

	[HideInInspector]
	public FrontBackHead frontBackHead;
	private SpineEventHeadSwap HeadSwap;

	/// <summary>
	/// Needs a SkeletonAnimation in the children, a child named "Head" and an IdleStateAnimator on
	/// the object. All three are used here without null checks.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		character = GetComponent<Character>();
		idleStateAnim = GetComponent<IdleStateAnimator>();

		characterMover = GetComponent<CharacterMover>();

		bodyAnimator = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
		bodyAnimTransform = bodyAnimator.gameObject.GetComponent<Transform>();

		headTransform = transform.Find("Head").GetComponent<Transform>();
		frontBackHead = headTransform.GetComponent<FrontBackHead>();

		cachedHeadScale = new Vector3(headTransform.localScale.x, headTransform.transform.localScale.y, headTransform.transform.localScale.z);
		cachedHeadRotation = new Vector3(headTransform.localRotation.x, headTransform.localRotation.y, headTransform.localRotation.z);

		if (bodyAnimTransform != null)
		{
			cachedBodyScale = new Vector3(bodyAnimTransform.localScale.x, bodyAnimTransform.localScale.y, bodyAnimTransform.localScale.z);
			cachedBodyRotation = bodyAnimTransform.localRotation.eulerAngles;
		}

		HeadSwap = GetComponent<SpineEventHeadSwap>();
		// Idle selection is started from here during Awake, before any state has been entered.
		idleStateAnim.OnHeadingChanged();
		idleStateAnim.FindNextAnim();
		hasChangedToNeutralState = true;
	}

	public void ResetWalkNames()
	{
		walkStateNames[0] = "Walk_N";
		walkStateNames[1] = "Walk_NE";
		walkStateNames[2] = "Walk_E";
		walkStateNames[3] = "Walk_E";
		walkStateNames[4] = "Walk_S";
		walkStateNames[5] = "Walk_W";
		walkStateNames[6] = "Walk_W";
		walkStateNames[7] = "Walk_NW";
	}

	/// <summary>
	/// Rewrites the shared table in place, so the modifier "Sad" gives "Walk_N_Sad". ResetWalkNames
	/// restores the plain names.
	/// </summary>
	public void setNewWalk(string modifier)
	{
		walkStateNames[0] = "Walk_N_" + modifier;
		walkStateNames[1] = "Walk_NE_" + modifier;
		walkStateNames[2] = "Walk_E_" + modifier;
		walkStateNames[3] = "Walk_E_" + modifier;
		walkStateNames[4] = "Walk_S_" + modifier;
		walkStateNames[5] = "Walk_W_" + modifier;
		walkStateNames[6] = "Walk_W_" + modifier;
		walkStateNames[7] = "Walk_NW_" + modifier;
	}

	protected override string GetSpritePath()
	{
		return "WalkSprite";
	}

	public override void OnStateEnter()
	{
		characterHeading.onHeadingChanged += OnHeadingChanged;

		// The heading must be 0 to 7 to index these tables; any other value throws here.
		currentCarryStateName = carryStateNames[characterHeading.heading];

		string stateName = "Walk_E";

		if (isWalking)
		{
			stateName = walkStateNames[characterHeading.heading];
		}

		if (!isWalking)
		{
			stateName = runStateNames[characterHeading.heading];
		}

		// Tracks are set here only while carrying. Otherwise track 0 is left to OnHeadingChanged,
		// which the next OnStateUpdate runs.
		if (character.isCarrying)
		{
			bodyAnimator.state.ClearTrack(0);
			bodyAnimator.state.SetAnimation(0, stateName, true);
			bodyAnimator.state.ClearTrack(1);
			bodyAnimator.state.SetAnimation(1, currentCarryStateName, true);
		}

		if (!character.isCarrying)
		{
			bodyAnimator.state.ClearTrack(1);
		}
	}

	public override void OnStateUpdate()
	{
		// When this calls OnHeadingChanged, flipBody runs on every call, but the oldAnimHeading
		// comparison there keeps an unchanged clip from being restarted.
		if (characterMover.isMoving || hasChangedToNeutralState || character.isCarrying || !character.isCarrying)
		{
			OnHeadingChanged();
		}
	}


	private bool hasChangedToNeutralState = true;

	public void flipHead()
	{
		if (characterHeading.horizontalHeading == CharacterHeading.HorizontalHeading.Right)
		{
			headTransform.localRotation = Quaternion.Euler(new Vector3(headTransform.localRotation.x, 0, headTransform.localRotation.z));
		}
		else
		{
			headTransform.localRotation = Quaternion.Euler(new Vector3(headTransform.localRotation.x, 180, headTransform.localRotation.z));
		}
	}

	public void flipBody()
	{
		if (characterHeading.horizontalHeading == CharacterHeading.HorizontalHeading.Right)
		{
			if (bodyAnimator != null)
			{
				// Unlike CharacterHeading.flipBody, this does not re-cache the rotation, so X and
				// Z keep the values read in Awake.
				bodyAnimTransform.localRotation = Quaternion.Euler(new Vector3(cachedBodyRotation.x, 0, cachedBodyRotation.z));
				if (frontBackHead != null)
				{
					if (frontBackHead.usingLayeredHeads)
					{
						frontBackHead.swapHeadZ(false);
					}
					if (headTransform.localRotation.y > 0)
					{
						flipHead();
					}
				}
			}
		}
		else
		{
			if (bodyAnimator != null)
			{
				bodyAnimTransform.localRotation = Quaternion.Euler(new Vector3(cachedBodyRotation.x, 180, cachedBodyRotation.z));
				if (frontBackHead != null)
				{
					if (frontBackHead.usingLayeredHeads)
					{
						frontBackHead.swapHeadZ(true);
					}
					if (headTransform.localRotation.y <= 0)
					{
						flipHead();
					}
				}

			}
		}
	}

	public string currentCarryStateName;
	private void OnHeadingChanged()
	{
		if (isWalking)
		{
			currentAnimationStateName = walkStateNames[characterHeading.heading];
		}

		if (!isWalking)
		{
			currentAnimationStateName = runStateNames[characterHeading.heading];
		}
		if (character.isCarrying)
		{
			currentCarryStateName = carryStateNames[characterHeading.heading];
		}
		flipBody();
		// Restarting only on a name change keeps a looping clip from jumping back to its first
		// frame on every update. The carry track is replaced only together with it.
		if (bodyAnimator != null && currentAnimationStateName != oldAnimHeading)
		{
			if (character.isCarrying)
			{
				bodyAnimator.state.ClearTrack(1);
				bodyAnimator.state.SetAnimation(1, currentCarryStateName, true);
			}
			bodyAnimator.state.ClearTrack(0);
			bodyAnimator.state.SetAnimation(0, currentAnimationStateName, true);
		}

		hasChangedToNeutralState = false;

		oldAnimHeading = currentAnimationStateName;

		// These checks match only the plain walk names. Run names and names with a setNewWalk
		// modifier leave headstate as it was.
		if (currentAnimationStateName == "Walk_N")
		{
			if (frontBackHead != null)
			{
				frontBackHead.headstate = FrontBackHead.HeadState.back;
			}
		}

		if (currentAnimationStateName == "Walk_NE" || currentAnimationStateName == "Walk_NW")
		{
			if (frontBackHead != null)
			{
				frontBackHead.headstate = FrontBackHead.HeadState.quarter;
			}
		}

		if (currentAnimationStateName == "Walk_E" || currentAnimationStateName == "Walk_W" || currentAnimationStateName == "Walk_SW" || currentAnimationStateName == "Walk_SE")
		{
			if (frontBackHead != null)
			{
				frontBackHead.headstate = FrontBackHead.HeadState.front;
				if (frontBackHead.FBHanimator != null)
				{
					frontBackHead.FBHanimator.enabled = true;
				}
			}
		}

		// Facing south shows the front head with its animator switched off; the east and west case
		// above switches it back on.
		if (currentAnimationStateName == "Walk_S")
		{
			if (frontBackHead != null)
			{
				frontBackHead.headstate = FrontBackHead.HeadState.front;
				if (frontBackHead.FBHanimator != null)
				{
					frontBackHead.FBHanimator.enabled = false;
				}
			}
		}
	}

	public override void OnStateExit()
	{
		characterHeading.onHeadingChanged -= OnHeadingChanged;

		if (frontBackHead != null)
		{
			if (frontBackHead.FBHanimator != null)
			{
				frontBackHead.FBHanimator.enabled = true;
			}
		}

		// With random idle on, the idle animator's current clip name goes onto track 0, so that
		// name must already be set when the move state exits.
		if (idleStateAnim.usingRandomIdle)
		{
			bodyAnimator.state.SetAnimation(0, idleStateAnim.currentAnimName, true);
		}
		else
		{
			bodyAnimator.state.SetAnimation(0, "Idle_E", true);
		}
		if (frontBackHead != null)
		{
			if (frontBackHead.FBHanimator != null)
			{
				frontBackHead.FBHanimator.enabled = true;
			}
			frontBackHead.headstate = FrontBackHead.HeadState.front;
		}
		// Clearing the last name makes the next OnHeadingChanged treat its name as new, so track 0
		// is set again.
		oldAnimHeading = string.Empty;
		hasChangedToNeutralState = true;
	}
}
