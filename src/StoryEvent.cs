using UnityEngine;

/// <summary>
/// One step of a story chain. The StoryEventManager calls OnStart once for every event, OnEventEnter
/// when the event becomes current and OnEventUpdate every frame while it is; the event ends itself
/// through manager.EndCurrentEvent (or GoToPreviousEvent / Rewind).
/// </summary>
public abstract class StoryEvent : MonoBehaviour {

	protected StoryEventManager manager;

	/// <summary>
	/// True for events that wait on something the player does; RewindToLastCondition stops at them.
	/// </summary>
	public virtual bool hasExitCondition {
		get { return false; }
	}

	/// <summary>
	/// Short text naming what the event does, for lists of events.
	/// </summary>
	public virtual string description {
		get { return name; }
	}

	public virtual void OnStart(StoryEventManager manager) {
		this.manager = manager;
	}

	public abstract void OnEventEnter();

	public virtual void OnEventUpdate() {
	}

	/// <summary>
	/// Skips the event, ending it as if it had played.
	/// </summary>
	public virtual void OnFastForward() {
	}

	/// <summary>
	/// Called when the chain steps back over this event, so it can reset its own state.
	/// </summary>
	public virtual void OnRewind() {
	}

	/// <summary>
	/// The event's own saved state. It must not hold '#' (the manager's separator); parts are joined
	/// with '%', which the manager splits before DeserialiseTokens. The base event saves nothing.
	/// </summary>
	public virtual string GetSerialisedString() {
		return string.Empty;
	}

	public virtual void DeserialiseTokens(string[] tokens) {
	}
}
