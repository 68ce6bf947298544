/// <summary>
/// Waits for the highlight manager to report all highlights shown, then ends.
/// </summary>
public class AllInteractionsHighlightedStoryEvent : StoryEvent {

	public override bool hasExitCondition => true;

	public override void OnStart(StoryEventManager manager) {
		base.OnStart(manager);
		// Subscribes in OnStart, so highlights can end this event only while it is current.
		HighlightManager.instance.onAllHighlightsShown += OnAllHighlightsShown;
	}

	public override void OnEventEnter() {
	}

	void OnAllHighlightsShown() {
		manager.EndCurrentEvent(this);
	}

	/// <summary>
	/// Fast-forward ends the event as if every highlight had been shown.
	/// </summary>
	public override void OnFastForward() {
		OnAllHighlightsShown();
	}
}
