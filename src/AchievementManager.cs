using System.Collections.Generic;
using UnityEngine;
using System.Text;

/// <summary>
/// Static store of unlocked achievement IDs plus the stat targets that unlock them.
/// </summary>
internal static class AchievementManager {

	public static string serialisationGuid = "AchievementManager";
	static char serialisationSeparator = '#';

	static List<string> unlockedAchievementsList = new List<string>();
	static List<AchievementStatComparison> comparisonList = new List<AchievementStatComparison>();

	// Methods to do achievements from live gameplay
	public static bool IsUnlocked(string achievementID)
	{
		return unlockedAchievementsList.Contains(achievementID);
	}

	// Unlocks an achievement for the player. Returns false if already unlocked.
	public static bool UnlockAchievement(string achievementID)
	{
		if(IsUnlocked(achievementID))
		{
			return false;
		}
		unlockedAchievementsList.Add(achievementID);
		return true;
	}

	// checking live demo and simple stat achievements i.e. count up to number
	public static void CheckAndUnlockStatAchievement(CounterManager counterManager, string statName)
	{
		int current = 0;
		int target = 0;

		var comparison = GetAchievementStatComparisonByStatName(statName);

		if(comparison != null)
		{
			comparison.GetCurrentAndTargetCount(counterManager, out current, out target);
			if(current >= target)
			{
				UnlockAchievement(comparison.AchievementID);
			}
		}
	}

	// You input the name of an Achievement e.g. "WalkedHalfKM", and you get an instance of Achievement with the relevant comparison stat name and target number
	public static AchievementStatComparison GetAchievementStatComparisonByID(string achievementID)
	{
		// The comparison table is built lazily on first lookup.
		if(comparisonList.Count == 0)
		{
			SetupAchievementStatComparisons();
		}

		// Returns the first match, or null when the ID has no stat target.
		for(int i = 0; i < comparisonList.Count; i++)
		{
			if(comparisonList[i].AchievementID == achievementID)
			{
				return comparisonList[i];
			}
		}

		return null;
	}

	// you input the stat name and you get the details of the achievement that the stat falls under
	public static AchievementStatComparison GetAchievementStatComparisonByStatName(string statName)
	{
		if(comparisonList.Count == 0)
		{
			SetupAchievementStatComparisons();
		}

		for(int i = 0; i < comparisonList.Count; i++)
		{
			if(comparisonList[i].StatName == statName)
			{
				return comparisonList[i];
			}
		}

		return null;
	}

	public static void SynchronizeWithSocialPlatform()
	{
		// Reports each unlocked ID as complete.
		for(int i = 0; i < unlockedAchievementsList.Count; i++)
		{
			string achID = unlockedAchievementsList[i];
			UnityEngine.Social.ReportProgress(achID, 100.0, null);
		}
	}

	/// <summary>
	/// Each entry pairs an achievement ID with a counter name and target count, e.g. "Tea Machines
	/// Used" must reach 6.
	/// </summary>
	private static void SetupAchievementStatComparisons() {
		comparisonList.Clear();
		comparisonList.Add(new AchievementStatComparison("achievement05", "Customers Called", 28));
		comparisonList.Add(new AchievementStatComparison("achievement07", "Jeckyll Potions Used", 5));
		comparisonList.Add(new AchievementStatComparison("achievement08", "Tea Machines Used", 6));
		comparisonList.Add(new AchievementStatComparison("achievement09", "Pigeon Flocks Kicked", 4));
		comparisonList.Add(new AchievementStatComparison("achievement10", "Characters Spoken To", 60));
	}

	/// <summary>
	/// Writes IDs joined by '#' with no leading or trailing separator; an empty list writes an
	/// empty string.
	/// </summary>
	public static void GetSerialisedString(StringBuilder sb) {
		// build from current achievement list
		for (int i = 0; i < unlockedAchievementsList.Count; i++) {
			if (i > 0) {
				sb.Append(serialisationSeparator);
			}
			sb.Append(unlockedAchievementsList[i]);
		}
	}

	/// <summary>
	/// Clears first so loading replaces rather than merges.
	/// </summary>
	public static void Deserialise() {
		unlockedAchievementsList.Clear();
		string valueString;
		if (!string.IsNullOrEmpty(serialisationGuid)) {
			if (SerialisationManager.instance.GetSaveString(serialisationGuid, out valueString)) {
				var acheivementIDs = valueString.Split(new[] { serialisationSeparator }, System.StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < acheivementIDs.Length; i++) {
					unlockedAchievementsList.Add(acheivementIDs[i]);
				}
			}
		}
	}
}
