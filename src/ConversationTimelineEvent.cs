using UnityEngine;
using System;

/// <summary>
/// The basis of all conversation events, contains some useful members
/// and enables them to get a start and an end in time.
/// </summary>
[Serializable()]
public class ConversationTimelineEvent : ScriptableObject, IComparable
{
    int IComparable.CompareTo(object obj)
    {
        ConversationTimelineEvent compareEvent = obj as ConversationTimelineEvent;

        // Equal start times return 0; the sort is not stable, so events sharing a start time can
        // fire in any order.
        if (compareEvent.startTime > this.startTime)
            return -1;
        else if (compareEvent.startTime < this.startTime)
            return 1;
        else
            return 0;
    }

    public virtual float duration { get { return 0f; } }
    /// <summary>
    /// For a zero-length event the end equals the start, e.g. start 2 gives end 2.
    /// </summary>
    public float endTime { get { return startTime + duration; } }

    public float startTime;


    protected Action<ConversationTimelineEvent> onDoneCallbackEvent;

    /// <summary>
    /// Called when the scriptable object is created or undo'ed.
    /// </summary>
    protected virtual void OnEnable()
    {
        hideFlags = HideFlags.HideInHierarchy;

        // Names the sub-asset after its event type so it is told apart in the asset.
        name = GetType().ToString();
    }

    /// <summary>
    /// Called when a conversation stops early; overriders put back what Execute changed.
    /// </summary>
    public virtual void OnConversationInterupted(string characterName)
    {
        
    }

    // Execute an event in the conversation timeline.
    public virtual void Execute(string characterName, Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
        this.onDoneCallbackEvent = onDoneCallbackEvent;
    }
}
