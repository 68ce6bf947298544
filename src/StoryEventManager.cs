/*
 * Runs a list of story events in order, one current event at a time. The current event calls
 * EndCurrentEvent, GoToPreviousEvent, Rewind or RewindToLastCondition to move the index, and the
 * manager then enters the event at the new index. Progress, meaning the index, the end flag and
 * each event's own tokens, is saved through the SerialisationBehaviour base and restored in Start
 * before the first event is entered. Index moves are made only for the event that is current, so
 * late callbacks from earlier events are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Text;

public class StoryEventManager : SerialisationBehaviour {

	public List<StoryEvent> events = new List<StoryEvent>();

	public Action onStoryEnded;

	private bool reachedEnd = false;

	private bool hasBeenRewound = false;

    public StoryEvent currentEvent { get; private set; }
	public StoryEvent firstEventAfterLoad { get; private set; }
    public int currentIndex { get; private set; }
	public bool finished => reachedEnd;

	public override bool IsSingleInstance {
		get { return false; }
	}

    /// <summary>
    /// Tokens follow GetSerialisedString's layout: index, ended flag, then one '%'-split string per
    /// event. Events are matched to saved strings by position in the list.
    /// </summary>
    protected override void DeserialiseTokens(string[] tokens) {
		currentIndex = SerialisationUtility.DeserialiseInt(tokens[0]);
		reachedEnd = SerialisationUtility.DeserialiseBool(tokens[1]);
		for (int i = 0; i < events.Count; i++) {
			events[i].DeserialiseTokens(tokens[i + 2].Split('%'));
		}
	}

	public override void GetSerialisedString(StringBuilder sb) {
		sb.Append(SerialisationUtility.Serialise(currentIndex));
		sb.Append(serialisationSeparator);
		sb.Append(SerialisationUtility.Serialise(reachedEnd));
		for (int i = 0; i < events.Count; i++) {
			sb.Append(serialisationSeparator);
			sb.Append(events[i].GetSerialisedString());
		}
	}

	private void Start()
	{
		// Every event gets OnStart before saved state is read, so events are set up before their
		// own tokens arrive.
		foreach (var evt in events) {
			try {
				evt.OnStart(this);
			}
			catch (NullReferenceException) {
				Debug.LogError("story chain \"" + name + "\" - START " + evt.name + "threw a Null Reference Exception");
			}
			
		}

		currentIndex = 0;
		base.Start(); // deserialise 'index' off the bat
		// After a Rewind, the chain starts from the first event even though a saved index was
		// loaded.
		if (hasBeenRewound) {
			currentIndex = 0;
		}
		EnterNextEvent();
	}

	// for going back to the start - also forcibly start from index 0
	public void Rewind(StoryEvent rewindEvent) {
		// The ended callback fires when rewinding from the last event, such as index 4 of 5
		// events.
		if (currentIndex == events.Count - 1 && onStoryEnded != null) {
			onStoryEnded();
		}
		
		currentIndex = 0;
		reachedEnd = false;
		hasBeenRewound = true;
		foreach (var evt in events) {
			evt.OnRewind();
		}

		EnterNextEvent();
	}

	// OnUpdate called for the current event
	private void Update()
	{
			try {
				// An index of -1 comes only from an empty list, which also sets reachedEnd.
				if (currentIndex >= 0 && !finished) {
					currentEvent.OnEventUpdate();
				}
			}
			catch (NullReferenceException ex) {
				Debug.LogError("story chain \"" + name + "\" - Update " + currentEvent.name + " ( " + currentIndex + " ) threw a Null Reference Exception " + ex.Message);
			}
		
	}

	// jump to the end and play instantly
	public void FastForward() {
		currentEvent.OnFastForward();
	}

	private void EnterNextEvent() {
		// Once the story has ended, nothing is entered until Rewind clears reachedEnd.
		if (reachedEnd) {
			return;
		}

		if (events.Count <= 0) {
			currentIndex = -1;
			reachedEnd = true;
			if (onStoryEnded != null) {
				onStoryEnded();
			}
			return;
		}

		try {
			
			currentEvent = events[currentIndex];
			// Holds only the first event entered since this manager started.
			if (firstEventAfterLoad == null) {
				firstEventAfterLoad = currentEvent;
			}
			currentEvent.OnEventEnter();
		}
		catch (NullReferenceException ex) {
			Debug.LogError("story chain \"" + name + "\" - ENTER " + currentIndex + " threw a Null Reference Exception");
			Debug.LogException(ex);
		}
	}

	// called in the update loop by the story event (to stop multi threaded modification of the list) - so that the current event can end and the story can carry on
	public void EndCurrentEvent(StoryEvent storyEvent) {
		// Moves forward while a next event exists. With 3 events, ending index 1 enters index 2,
		// while ending index 2 marks the story finished and fires onStoryEnded once.
		if (currentEvent == storyEvent && currentIndex + 1 <= events.Count - 1) {
			currentIndex++;
			EnterNextEvent();
		}
		else if (currentEvent == storyEvent && !reachedEnd) {
			reachedEnd = true;
			if (onStoryEnded != null) {
				onStoryEnded();
			}
		}
	}

	// similar to EndCurrentEvent, but goes back one instead of forward one.
	public void GoToPreviousEvent(StoryEvent storyEvent) {
		if (currentEvent == storyEvent) {
			if (currentIndex - 1 >= 0) {
				storyEvent.OnRewind();
				currentIndex--;
				EnterNextEvent();
			}
			else {
				Debug.LogError("Trying to rewind to a previous event when already at the first event in a story. This is likely to be unwanted behaviour. Continuing story chain.");
				// At index 0 there is nothing to go back to, so the chain moves forward instead.
				EndCurrentEvent(storyEvent);
			}
		}
	}

	public void RewindToLastCondition(StoryEvent storyEvent) {
		if(currentEvent == storyEvent){
			if (currentIndex - 1 >= 0) {
				storyEvent.OnRewind();
				currentIndex--;
				// Setting currentEvent here lets the recursive call pass its current-event check.
				// Each step also calls OnRewind on the event it leaves, so every skipped event is
				// reset before the target is entered.
				currentEvent = events[currentIndex];

				// With no condition before it, the chain restarts at the first event.
				if (!currentEvent.hasExitCondition && currentIndex > 0) {
					RewindToLastCondition(currentEvent);
				} else {
					EnterNextEvent();
				}
			} else {
				Debug.LogError("Trying to rewind to a previous event when already at the first event in a story. This is likely to be unwanted behaviour. Continuing story chain.");
				EndCurrentEvent(storyEvent);
			}
		}
	}
}
