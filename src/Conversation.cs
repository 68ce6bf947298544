using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A conversation asset: one timeline per speaking character, played together by the
/// ConversationTimelineManager.
/// </summary>
[Serializable()]
public class Conversation : ScriptableObject
{
    public List<ConversationTimeline> timelines = new List<ConversationTimeline>();

    /// <summary>
    /// The latest end time of any event on any track, e.g. a 4 second dialogue starting at 2 gives 6;
    /// the manager plays on until its clock reaches it.
    /// </summary>
    public float LastTime
    {
        get
        {
            float lastTime = 0f;
            foreach (ConversationTimeline timeline in timelines)
            {
                if (timeline == null)
                    continue;

                foreach (ConversationTimelineEvent timelineEvent in timeline.events)
                {
                    if (timelineEvent != null && timelineEvent.endTime > lastTime)
                        lastTime = timelineEvent.endTime;
                }
            }
            return lastTime;
        }
    }

    /// <summary>
    /// Lets every event of every track put back what it changed, when a run stops early.
    /// </summary>
    public void OnConversationInterupted()
    {
        foreach (ConversationTimeline timeline in timelines)
        {
            if (timeline == null)
                continue;

            foreach (ConversationTimelineEvent timelineEvent in timeline.events)
            {
                if (timelineEvent != null)
                    timelineEvent.OnConversationInterupted(timeline.characterName);
            }
        }
    }
}
