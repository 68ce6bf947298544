/// <summary>
/// Pairs an achievement ID with a counter name and a fixed target, and reads that counter's current
/// amount from the given CounterManager alongside the target.
/// </summary>
public class AchievementStatComparison {
	
	string achievementID;
	string statName;
	int targetValue;

	public AchievementStatComparison (string achID, string statName, int targetValue) {
		achievementID = achID;
		this.statName = statName;
		this.targetValue = targetValue;
	}

	public string AchievementID => achievementID;

	public string StatName => statName;

	public void GetCurrentAndTargetCount(CounterManager counterManager, out int current, out int target) {
		current = counterManager.GetCounterAmount(statName);
		target = this.targetValue;
	}
}
