/*
 * Drives one character's animation as a state machine that keeps one state animator current at a
 * time. Start finds the move, idle and talk animators on the same object, disables them and enters
 * idle. LateUpdate then forwards each frame to the current animator. ChangeState either swaps at
 * once or defers the swap to the end of the frame, and a newer request cancels a pending one. Each
 * swap runs the old animator's OnStateExit and Disable before the new one's Enable and
 * OnStateEnter.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CharacterHeading))]
public class CharacterAnimationController : MonoBehaviour
{
	private MoveStateAnimator moveStateAnimator;
	private IdleStateAnimator idleStateAnimator;
	private TalkStateAnimator talkStateAnimator;

	private CharacterStateAnimator currentStateAnimator;
	private CharacterAnimationState currentState;

	private Coroutine changeStateCoroutine;

	private bool initialised;

	private void Start()
	{
		moveStateAnimator = GetComponent<MoveStateAnimator>();
		idleStateAnimator = GetComponent<IdleStateAnimator>();
		talkStateAnimator = GetComponent<TalkStateAnimator>();

		if (moveStateAnimator != null)
		{
			moveStateAnimator.Disable();
		}

		if (idleStateAnimator != null)
		{
			idleStateAnimator.Disable();
		}

		if (talkStateAnimator != null)
		{
			talkStateAnimator.Disable();
		}

		// An IdleStateAnimator must be on the object, because it is entered here without a null
		// check.
		currentStateAnimator = idleStateAnimator;
		currentState = CharacterAnimationState.Idle;

		currentStateAnimator.Enable();
		currentStateAnimator.OnStateEnter();

		initialised = true;
	}

	private bool debug;
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.A))
			debug = !debug;
	}

	private void LateUpdate()
	{
		if (initialised && currentStateAnimator != null)
		{
			currentStateAnimator.OnStateUpdate();
		}
	}

	public void ChangeState(CharacterAnimationState state)
	{
		ChangeState(state, true);
	}

	public virtual void ChangeState(CharacterAnimationState state, bool changeAtEndOfFrame)
	{
		// Cancelling the pending change makes the last request in a frame win:
		// ChangeState(Walking) followed by ChangeState(Talking) applies only Talking.
		if (changeStateCoroutine != null)
		{
			StopCoroutine(changeStateCoroutine);
		}

		if (changeAtEndOfFrame)
		{
			changeStateCoroutine = StartCoroutine(ChangeStateAtEndOfFrame(state));
		}
		else
		{
			// The immediate path has no same-state check, so asking for the current state exits it
			// and enters it again.
			ChangeCurrentState(state);
		}
	}

	private System.Collections.IEnumerator ChangeStateAtEndOfFrame(CharacterAnimationState state)
	{
		// The check runs before the wait, so a request for the state that is already current ends
		// here with no change.
		if (currentState != state)
		{
			yield return new WaitForEndOfFrame();

			ChangeCurrentState(state);
			changeStateCoroutine = null;
		}
	}

	private void ChangeCurrentState(CharacterAnimationState state)
	{
		if (currentStateAnimator != null)
		{
			currentStateAnimator.OnStateExit();
			currentStateAnimator.Disable();
		}

		currentState = state;

		switch (state)
		{
			// Running and Walking share the move animator; isWalking is set here, before
			// OnStateEnter below, so that its enter logic picks the run or walk name table.
			case CharacterAnimationState.Running:
				if (moveStateAnimator != null)
				{
					moveStateAnimator.isWalking = false;
				}
				currentStateAnimator = moveStateAnimator;
				break;
			case CharacterAnimationState.Walking:
				if (moveStateAnimator != null)
				{
					moveStateAnimator.isWalking = true;
				}
				currentStateAnimator = moveStateAnimator;
				break;
			case CharacterAnimationState.Idle:
				currentStateAnimator = idleStateAnimator;
				break;
			case CharacterAnimationState.Talking:
				currentStateAnimator = talkStateAnimator;
				break;
		}

		if (currentStateAnimator != null)
		{
			currentStateAnimator.Enable();
			currentStateAnimator.OnStateEnter();
		}
	}
}
