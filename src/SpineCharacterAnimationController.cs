/*
 * Spine variant of the animation controller that switches between Spine walk, idle and talk
 * animators. It keeps its own current-state fields and Start, separate from the base class's, and
 * begins in idle. Every state change is deferred to the end of the frame whatever the flag says,
 * and the newest request replaces any pending one.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CharacterHeading))]
[RequireComponent(typeof(SpineIdleStateAnimator))]
public class SpineCharacterAnimationController : CharacterAnimationController
{
	private SpineWalkStateAnimator walkStateAnimator;
	private SpineIdleStateAnimator idleStateAnimator;
	private SpineTalkStateAnimator talkStateAnimator;

	private CharacterStateAnimator currentStateAnimator;
	private CharacterAnimationState currentState;

	private bool initialised;

	private void Start()
	{
		walkStateAnimator = GetComponent<SpineWalkStateAnimator>();
		idleStateAnimator = GetComponent<SpineIdleStateAnimator>();
		talkStateAnimator = GetComponent<SpineTalkStateAnimator>();

		if (walkStateAnimator != null)
		{
			walkStateAnimator.Disable();
		}

		if (idleStateAnimator != null)
		{
			idleStateAnimator.Disable();
		}

		if (talkStateAnimator != null)
		{
			talkStateAnimator.Disable();
		}

		// The RequireComponent attribute ensures a SpineIdleStateAnimator is present, and it is
		// entered here as the starting state.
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
		if (initialised)
		{
			currentStateAnimator.OnStateUpdate();
		}
	}

	public override void ChangeState(CharacterAnimationState state, bool changeAtEndOfFrame)
	{
		// The coroutine is started by name so that this by-name StopCoroutine can cancel a pending
		// change.
		StopCoroutine("ChangeStateAtEndOfFrame");
		StartCoroutine("ChangeStateAtEndOfFrame", state);
	}

	private System.Collections.IEnumerator ChangeStateAtEndOfFrame(CharacterAnimationState state)
	{
		yield return new WaitForEndOfFrame();

		// The same-state check runs after the wait, so a request for the current state still waits
		// a frame and then does nothing.
		if (currentState != state)
		{
			currentStateAnimator.OnStateExit();
			currentStateAnimator.Disable();

			currentState = state;

			// Only Walking, Idle and Talking are mapped in this switch.
			switch (state)
			{
				case CharacterAnimationState.Walking:
					currentStateAnimator = walkStateAnimator;
					break;
				case CharacterAnimationState.Idle:
					currentStateAnimator = idleStateAnimator;
					break;
				case CharacterAnimationState.Talking:
					currentStateAnimator = talkStateAnimator;
					break;
			}
			currentStateAnimator.Enable();
			currentStateAnimator.OnStateEnter();
		}
	}
}
