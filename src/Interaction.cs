using UnityEngine;
using System;

/// <summary>
/// Base of everything the player can tap in a scene. TouchManager sends a tap on the interaction's
/// collider here; a clickable, active interaction shows its tap highlight, walks the controlled
/// character to walkDestination first when walkToBeforeInteracting is set, then runs DoInteraction.
/// </summary>
public class Interaction : MonoBehaviour
{
	/// <summary>
	/// Which ring HighlightManager builds for this interaction; Default looks it up by type name.
	/// </summary>
	public enum Highlight
	{
		SwapView, ExitRight, ExitLeft, ExitUp, ExitDown, StairsUp, StairsDown, Ring, Speech,
		GavinLift, GavinPlace, GavinClick, Hidden, Aim, Default
	}

	// Set when the interaction draws its own highlight, so HighlightManager builds no ring for it.
	public bool hideModularHighlight;
	public Highlight highlight = Highlight.Default;

	// Taps and highlights reach the interaction only while it is clickable; CheckClickable applies
	// the flag to the collider.
	public bool clickable = true;

	public bool walkToBeforeInteracting;
	public WalkDestination walkDestination = new WalkDestination();

	/// <summary>
	/// True while the interaction is in play: its object active and the component enabled.
	/// </summary>
	public bool activated
	{
		get { return isActiveAndEnabled; }
	}

	/// <summary>
	/// The character the player controls, who walks to and performs the interaction.
	/// </summary>
	protected Character interactiveCharacter
	{
		get { return CharacterManager.instance != null ? CharacterManager.instance.interactiveCharacter : null; }
	}

	protected virtual string gizmoIconName
	{
		get { return "Icons/InteractionIcon.png"; }
	}

	protected virtual void Awake()
	{
		CheckClickable();
	}

	public void SetClickable(bool state)
	{
		clickable = state;
	}

	/// <summary>
	/// Turns the collider on or off to match clickable, so taps and hover pass through an
	/// unclickable interaction.
	/// </summary>
	public void CheckClickable()
	{
		Collider2D collider = GetComponent<Collider2D>();
		if (collider != null)
		{
			collider.enabled = clickable;
		}
	}

	void OnTouchEnd(OnTapData data)
	{
		if (!clickable || !activated)
		{
			return;
		}
		if (HighlightManager.instance != null && HighlightManager.instance.GetTouchCircleForInteraction(this) != null)
		{
			HighlightManager.instance.ShowInteractHighlight(this);
		}
		DoInteractionAfterActivated();
	}

	protected virtual void DoInteractionAfterActivated()
	{
		if (walkToBeforeInteracting)
		{
			CreateMoveAction(DoInteraction);
		}
		else
		{
			DoInteraction();
		}
	}

	/// <summary>
	/// What the interaction does; subclasses act and then call the base, which does nothing more.
	/// </summary>
	protected virtual void DoInteraction()
	{
	}

	/// <summary>
	/// Starts the controlled character walking to walkDestination and calls onArrived once it gets
	/// there (or at once when there is no character). A walk interrupted by another tap never calls
	/// it. Returns the walk, or null without a character.
	/// </summary>
	protected MoveToPointCharacterAction CreateMoveAction(Action onArrived)
	{
		Character character = interactiveCharacter;
		if (character == null)
		{
			onArrived();
			return null;
		}

		MoveToPointCharacterAction move = new MoveToPointCharacterAction(character, walkDestination.destination, true);
		bool arrived = false;
		move.onDoneEvent += delegate { arrived = true; };
		character.stateMachine.RunAction(move);
		// onArrived is hooked after the state machine's own done handler, so an action it starts
		// is not cleared by the walk's completion; a walk that ended inside RunAction is handled here.
		if (arrived)
		{
			onArrived();
		}
		else
		{
			move.onDoneEvent += onArrived;
		}
		return move;
	}

	void OnDrawGizmos()
	{
		Gizmos.DrawIcon(transform.position, gizmoIconName);
	}
}
