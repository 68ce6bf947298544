/// <summary>
/// Waits for the highlight manager to report all highlights shown, then ends.
/// </summary>
public class AllInteractionsHighlightedStoryEvent : StoryEvent {

	public override bool hasExitCondition => true;

	// Listens only while current, so highlights shown earlier or later do not end this event.
	public override void OnEventEnter() {
		HighlightManager.instance.onAllHighlightsShown -= OnAllHighlightsShown;
		HighlightManager.instance.onAllHighlightsShown += OnAllHighlightsShown;
	}

	void OnAllHighlightsShown() {
		HighlightManager.instance.onAllHighlightsShown -= OnAllHighlightsShown;
		manager.EndCurrentEvent(this);
	}

	/// <summary>
	/// Fast-forward ends the event as if every highlight had been shown.
	/// </summary>
	public override void OnFastForward() {
		OnAllHighlightsShown();
	}
}
