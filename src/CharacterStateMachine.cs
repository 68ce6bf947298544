/*
 * Holds at most one running character action and decides whether a new one may replace it. An
 * interruptable current action is detached and interrupted before the new one starts. OnActionDone
 * empties the slot when an action completes or is interrupted.
 */
using UnityEngine;

public class CharacterStateMachine : MonoBehaviour
{
    CharacterAction currentAction;
    bool actionRunning;

    public bool RunAction(CharacterAction action)
    {
        // A running action that can't be interrupted blocks the new one. It is not executed and
        // false is returned.
        if (actionRunning && !currentAction.Interuptable)
        {
            return false;
        }
        if (actionRunning)
        {
            // The handler is detached before Interupt, so a late completion from the old action
            // can't clear the new one.
            currentAction.onDoneEvent -= OnActionDone;
            currentAction.Interupt();
        }
        // State is set before Execute because actions such as a teleport finish inside Execute and
        // call OnActionDone at once.
        actionRunning = true;
        currentAction = action;
        currentAction.onDoneEvent += OnActionDone;
        currentAction.Execute();
        return true;
    }

    public void ForceIneruptCurrentAction()
    {
        currentAction.Interupt();
        OnActionDone();
    }

    public bool InteruptCurrentAction()
    {
        // With nothing running, the call counts as a success.
        if (!actionRunning)
        {
            return true;
        }
        if (currentAction.Interuptable)
        {
            currentAction.Interupt();
            OnActionDone();
            return true;
        }
        return false;
    }

    void OnActionDone()
    {
        actionRunning = false;
        currentAction = null;
    }
}
