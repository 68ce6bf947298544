/*
 * Plays directional Spine walk clips. The heading, 0 to 7, picks one of eight clip names, and the
 * body and head are mirrored on x unless facing right. Clips are applied again on a heading change
 * and on each update while the mover moves. Right after entering the state, one update applies
 * them even if the mover is still. On exit, "neutral" plays on track 0 and that first-update flag
 * is set again.
 */
using UnityEngine;

[RequireComponent(typeof(SpineCharacterAnimationController))]
public class SpineWalkStateAnimator : CharacterStateAnimator
{
	private CharacterMover characterMover;
	
	/// <summary>
	/// Indexed by heading, going round from N. For example, heading 2 gives Walk_E and heading 6
	/// gives Walk_W.
	/// </summary>
	private string[] walkStateNames = new string[]
	{
		"Walk_N",
		"Walk_NE",
		"Walk_E",
		"Walk_SE",
		"Walk_S",
		"Walk_SW",
		"Walk_W",
		"Walk_NW"
	};

	SpineBodyAnimator spineBodyanim;
	Transform bodyObj;
	Transform headObj;
	
	public override void Awake()
	{
		bodyObj = transform.Find("CharacterBody").GetComponent<Transform>();
		headObj = transform.Find("CharacterHead").GetComponent<Transform>();
		
		characterMover = GetComponent<CharacterMover>();
		base.Awake();
	}
	
	private const string facingDirectionName = "facingDirection";
	
	protected override string GetSpritePath()
	{
		return "WalkSprite";
	}
	
	public override void OnStateEnter()
	{
		// Fetched on entry, so OnStateExit and heading changes rely on OnStateEnter having run
		// first.
		spineBodyanim = bodyObj.GetComponent<SpineBodyAnimator>();
		
		characterHeading.onHeadingChanged += OnHeadingChanged;
	}
	
	float notMovedDuration;
	
	public override void OnStateUpdate()
	{
		if(characterMover.isMoving || hasChangedToNeutralState)
		{
			OnHeadingChanged();
		}
	}
	
	private void OnHeadingChanged()
	{		
		currentAnimationStateName = walkStateNames[characterHeading.heading];
					
		// Only a right heading keeps scale 1. Any other horizontal heading flips both the body and
		// the head.
		if(characterHeading.horizontalHeading == CharacterHeading.HorizontalHeading.Right)
		{
			bodyObj.transform.localScale = new Vector3(1,1,1);
			headObj.transform.localScale = new Vector3(1,1,1);
		}
		else
		{
			bodyObj.transform.localScale = new Vector3(-1, 1, 1);
			headObj.transform.localScale = new Vector3(-1, 1, 1);
		}
		
		spineBodyanim.animateCharacter(0, currentAnimationStateName, true);	

		// Clearing the flag means later updates apply the clip again only while the mover is
		// moving.
		hasChangedToNeutralState = false;
	}
	
	private const string neutralStateName = "neutral";
	
	private bool hasChangedToNeutralState = true;
	
	public override void OnStateExit()
	{
		characterHeading.onHeadingChanged -= OnHeadingChanged;
		spineBodyanim.animateCharacter(0, neutralStateName, true);

		hasChangedToNeutralState = true;
	}
}
