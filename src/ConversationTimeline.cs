using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds one character's track of events. Each conversation owns one per speaking character, and
/// the manager copies it before playback so the asset is never consumed.
/// </summary>
[Serializable()]
public class ConversationTimeline : ScriptableObject
{
    public List<ConversationTimelineEvent> events;

    public string characterName = string.Empty;

    /// <summary>
    /// Called when the scriptable object is created or undo'ed.
    /// </summary>
    private void OnEnable()
    {
        // Kept out of the hierarchy because these assets live inside a conversation, not as scene
        // objects.
        hideFlags = HideFlags.HideInHierarchy;
        // Serialized data may come back without a list, so an empty one is made to keep callers
        // from null checks.
        if (events == null)
        {
            events = new List<ConversationTimelineEvent>();
        }
    }
}
