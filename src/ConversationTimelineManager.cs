/*
 * Plays a conversation over time. RunConversation starts a coroutine that copies each character
 * timeline and sorts its events by start time. Each frame it executes and removes every event
 * whose start time has passed, then adds the frame's delta to playbackTime. Finished events report
 * through EventDone, which moves playbackTime to their end time. While the coroutine runs it holds
 * a touch-disable token and a music duck token, and it releases both after the end callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class ConversationTimelineManager : MonoBehaviour
{
    public float playbackTime { get; private set; }
    public Conversation currentConversation { get; private set; }

    public static ConversationTimelineManager instance { get; set; }

    public event Action onRunConversationStarted;
    public event Action onRunConversationEnded;

    private void Awake()
    {
        instance = this;

        playbackTime = 0f;
    }

    /// <summary>
    /// Passed to every Execute as the done callback. It syncs the clock to the finished event's
    /// end; for example, a dialogue starting at 2 with duration 8 sets playbackTime to 10.
    /// </summary>
    private void EventDone(ConversationTimelineEvent timelineEvent)
    {
        playbackTime = timelineEvent.endTime;
    }

    public void RunConversation(Conversation conversation, Action onConversationEnded = null)
    {
        StartCoroutine(RunConversationTimeline(conversation, onConversationEnded));
    }

    private IEnumerator RunConversationTimeline(Conversation conversation, Action callback)
    {
        TokenCounter.Token token = TouchManager.instance.disabledTokenCounter.AddToken();
        TokenCounter.Token duckMusicToken = MusicController.playingInstance.AddDuckToken();

        if (onRunConversationStarted != null)
            onRunConversationStarted();

        playbackTime = 0f;

        currentConversation = conversation;

        List<ConversationTimeline> timelines = new List<ConversationTimeline>();

        // Create copies
        foreach (ConversationTimeline baseTimeline in conversation.timelines)
        {
            ConversationTimeline timeline = ScriptableObject.CreateInstance<ConversationTimeline>();
            timeline.characterName = baseTimeline.characterName;

            timeline.events.AddRange(baseTimeline.events.GetRange(0, baseTimeline.events.Count));

            timelines.Add(timeline);

            // Characters found by name are put in the talking state with a neutral mood; a name
            // with no character is skipped.
            Character character = CharacterManager.instance.GetCharacter(timeline.characterName);
            if (character != null)
            {
                character.animationController.ChangeState(CharacterAnimationState.Talking);
                character.talkStateAnimator.SetMood(DialogueMood.Neutral, false);
            }
        }

        // Sort by start time, right now this is just for not having to remove events
        // that are not affected by time like camera controls that affect all timelines, etc.
        foreach (ConversationTimeline timeline in timelines)
        {
            // Sort uses the events' start-time CompareTo in ascending order, which lets the scan
            // below stop at the first event not yet due.
            timeline.events.Sort();
        }

		while (true)
		{
			foreach (ConversationTimeline timeline in timelines)
			{
				List<ConversationTimelineEvent> removeEvents = new List<ConversationTimelineEvent>();

				foreach (ConversationTimelineEvent timelineEvent in timeline.events)
				{
					// The strict less-than means an event at time 0 runs only after the first
					// frame's delta has been added.
					if (timelineEvent.startTime < playbackTime)
					{
						timelineEvent.Execute(timeline.characterName, EventDone);
						removeEvents.Add(timelineEvent);
					}
					else
						break;
				}

				// Removal happens after the scan because changing a List while enumerating it
				// throws.
				foreach (ConversationTimelineEvent timelineEvent in removeEvents)
					timeline.events.Remove(timelineEvent);
			}

			playbackTime += Time.deltaTime;

			yield return 0;

			int emptyTimelines = 0;
			foreach (ConversationTimeline timeline in timelines)
			{
				if (timeline.events.Count <= 0)
					emptyTimelines++;
			}

			// One copy exists per source timeline, so this count matches only when every copy is
			// empty.
			if (emptyTimelines == conversation.timelines.Count)
				break;
		}

        // No more pending events, wait for last event to play out fully.
        while (playbackTime < conversation.LastTime)
        {
            // After the last event has fired, time keeps advancing until the conversation's
            // LastTime so trailing durations play out.
            playbackTime += Time.deltaTime;

            yield return 0;
        }

        currentConversation = null;

        if (callback != null)
            callback();

        // Send delete command for temp runtime timelines
        foreach (ConversationTimeline timeline in timelines)
        {
            DestroyImmediate(timeline);
        }

        if (onRunConversationEnded != null)
            onRunConversationEnded();

        TouchManager.instance.disabledTokenCounter.RemoveToken(token);
        MusicController.playingInstance.RemoveDuckToken(duckMusicToken);
    }

    void OnApplicationQuit()
    {
        if (currentConversation != null)
        {
            // Stopping the coroutine keeps any further events from firing before the conversation
            // gets its interruption call.
            StopAllCoroutines();
            currentConversation.OnConversationInterupted();
        }
    }
}
