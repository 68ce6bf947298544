/*
 * Defines the actions a character runs through its state machine. Each action does its work in
 * Execute and reports completion by raising onDoneEvent through OnDone. Actions combine by
 * listening for each other's completion: entering a scene chains a teleport into a walk, and a
 * sequence starts each listed action through the state machine when the one before it finishes.
 * Movement actions are told of arrival by CharacterMover callbacks, and the animation state is
 * switched around movement and speech. Interuptable tells the state machine whether a running
 * action may be replaced.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base action. By default it can be interrupted, and Execute and Interupt do nothing.
/// </summary>
public class CharacterAction
{
    protected Character character;

    public virtual bool Interuptable
    {
        get
        {
            return true;
        }
    }

    public CharacterAction(Character character)
    {
        this.character = character;
    }

    public event System.Action onDoneEvent;

    public virtual void Execute() {}
    public virtual void Execute(System.Action onDoneEvent) { }

    /// <summary>
    /// Calls every subscriber in the order they subscribed. With no subscribers it does nothing.
    /// </summary>
    protected void OnDone()
    {
        if (onDoneEvent != null) onDoneEvent();
    }

    public virtual void Interupt()
    {

    }
}

public class FollowPathCharacterAction : CharacterAction
{
    Vector2[] path;

    public FollowPathCharacterAction(Character character, Vector2[] path) : base(character)
    {
        this.path = path;
    }

    /// <summary>
    /// Distance in world units under which the character already counts as standing at the path's
    /// last point.
    /// </summary>
    private const float sameLocationThreshold = 0.1f;

    public override void Execute()
    {
        // Only the last path point is checked, so an empty path throws here. For example, a
        // character at (1,1) with the path ending at (1.05,1) is 0.05 away, which is under 0.1, so
        // it finishes without walking or changing animation.
        if ((character.transform.GetPosition2D() - path[path.Length - 1]).magnitude < sameLocationThreshold)
        {
            OnDone();
            return;
        }
             
        // The Idle switch runs only on the walking path, when the path ends and before OnDone
        // lets a listener start the next action.
        character.animationController.ChangeState(CharacterAnimationState.Walking);
        character.mover.FollowHardcodedPath(path, OnReachedDestination);	
    }

    private void OnReachedDestination()
    {
        character.animationController.ChangeState(CharacterAnimationState.Idle);
        OnDone();
    }
}

public class TeleportCharacterAction : CharacterAction
{
    CharacterMover mover;
    Vector2 destination;

    public TeleportCharacterAction(Character character, Vector2 destination) : base(character)
    {
        mover = character.gameObject.GetComponent<CharacterMover>();
        this.destination = destination;
    }

    public override void Execute()
    {
        mover.Teleport(destination);
        // Completes at once, in the same call, right after the teleport.
        OnDone();
    }
}

public class SpeakCharacterAction : CharacterAction
{
    Dialogue dialogue;

    public SpeakCharacterAction(Character character, Dialogue dialogue) : base(character)
    {
        this.dialogue = dialogue;
    }

    public override void Execute()
    {
        character.animationController.ChangeState(CharacterAnimationState.Talking);
        // The dialogue manager calls OnDone when the dialogue ends. The Talking animation state is
        // not reset in this class.
        DialogueManager.instance.ShowDialogue(dialogue, character, OnDone);
    }
}


/// <summary>
/// Teleports to startPoint and then walks to the destination. These inner actions are executed
/// directly, not through the state machine, so this outer action stays the machine's current action
/// throughout.
/// </summary>
public class EnterSceneCharacterAction : CharacterAction
{
    CharacterMover mover;
    Vector2 startPoint;
    Vector2 walkDestination;

    public EnterSceneCharacterAction(Character character, Vector2 startPoint, Vector2 destination) : base(character)
    {
        mover = character.gameObject.GetComponent<CharacterMover>();
        walkDestination = destination;
        this.startPoint = startPoint;
    }

    public override void Execute()
    {
        TeleportCharacterAction teleport = new TeleportCharacterAction(character, startPoint);
        teleport.onDoneEvent += OnTeleportFinished;
        teleport.Execute();
    }

    void OnTeleportFinished()
    {
        // The walk is made non-interruptable.
        MoveToPointCharacterAction walk = new MoveToPointCharacterAction(character, walkDestination, false);
        walk.onDoneEvent += OnWalkFinished;
        walk.Execute();
    }

    void OnWalkFinished()
    {
        // Sets Idle again, after the walk's own arrival handler has already changed to Idle.
        character.animationController.ChangeState(CharacterAnimationState.Idle);
        OnDone();
    }
}

public class MoveToPointCharacterAction : CharacterAction
{
    Vector2 destination;
    bool interruptable;
    bool running;

    public override bool Interuptable
    {
        get
        {
            return interruptable;
        }
    }

    public MoveToPointCharacterAction(Character character, Vector2 destination, bool interruptable, bool running = false) : base(character)
    {
        this.destination = destination;
        this.interruptable = interruptable;
        this.running = running;

        // Subscribing here, before any state machine or sequence adds its listener, makes the Idle
        // change run before they react to completion.
        onDoneEvent += OnReachedDestination;
    }

    public override void Execute()
    {
        if(!character.visible)
		{
			return;
		}
        // If WarrantsMove returns false, the action completes at once and no movement happens.
        if (character.mover.WarrantsMove(destination))
        {
            // running chooses the Running animation and passes true to MoveToPoint; otherwise
            // Walking and false are used.
            if (running)
            {
                character.animationController.ChangeState(CharacterAnimationState.Running);
                character.mover.MoveToPoint(destination, OnDone, true);
            }
            else
            {
                character.animationController.ChangeState(CharacterAnimationState.Walking);
                character.mover.MoveToPoint(destination, OnDone, false);
            }
        }
        else
        {
            OnDone();
        }
    }

    void OnReachedDestination()
    {
        character.animationController.ChangeState(CharacterAnimationState.Idle, false);
    }

    public System.Action onInterrupted;

    /// <summary>
    /// Stops the mover and calls onInterrupted if set. It does not raise onDoneEvent.
    /// </summary>
    public override void Interupt()
    {
        character.mover.StopMovement();
        if (onInterrupted != null) onInterrupted();
    }
}

/// <summary>
/// Runs its actions in list order. Starting the first child through the state machine replaces this
/// sequence as the current action; the base Interupt does nothing, so the sequence keeps going
/// through its children's completion events.
/// </summary>
public class SequentialCharacterAction : CharacterAction
{
    List<CharacterAction> actions;
    int currentActionIndex;

    /// <summary>
    /// Subscribes once to each child's completion, and every child completion moves the index on.
    /// </summary>
    public SequentialCharacterAction(Character character, List<CharacterAction> actions) : base(character)
    {
        this.actions = actions;
        foreach (CharacterAction action in actions)
        {
            action.onDoneEvent += OnActionDone;
        }
    }

    /// <summary>
    /// The first action starts here, once listeners are hooked; an empty list throws here.
    /// </summary>
    public override void Execute()
    {
        character.stateMachine.RunAction(actions[currentActionIndex]);
    }

    /// <summary>
    /// For example, with three actions, finishing index 0 starts index 1. After index 2 finishes,
    /// the index becomes 3, which equals Count, so the sequence raises its own completion.
    /// </summary>
    void OnActionDone()
    {
        currentActionIndex++;
        if (currentActionIndex < actions.Count)
        {
            character.stateMachine.RunAction(actions[currentActionIndex]);
        }
        else
        {
            OnDone();
        }
    }

}
