using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Named play counters (e.g. "Tea Machines Used") kept in the save under the type name; each
/// increment lets AchievementManager check the stat's achievement.
/// </summary>
public class CounterManager : SerialisationBehaviour
{
	public static CounterManager instance { get; private set; }

	const char countSeparator = ';';

	Dictionary<string, int> counters = new Dictionary<string, int>();

	public override bool IsSingleInstance
	{
		get { return true; }
	}

	void Awake()
	{
		instance = this;
		if (string.IsNullOrEmpty(serialisationGuid))
		{
			GenerateSerialisationGuid();
		}
	}

	public int GetCounterAmount(string counterName)
	{
		int amount;
		counters.TryGetValue(counterName, out amount);
		return amount;
	}

	public void IncrementCounter(string counterName)
	{
		counters[counterName] = GetCounterAmount(counterName) + 1;
		AchievementManager.CheckAndUnlockStatAchievement(this, counterName);
	}

	/// <summary>
	/// Tokens are "name;amount", e.g. "Tea Machines Used;3".
	/// </summary>
	protected override void DeserialiseTokens(string[] tokens)
	{
		counters.Clear();
		foreach (string token in tokens)
		{
			int split = token.LastIndexOf(countSeparator);
			if (split > 0)
			{
				counters[token.Substring(0, split)] = SerialisationUtility.DeserialiseInt(token.Substring(split + 1));
			}
		}
	}

	public override void GetSerialisedString(StringBuilder sb)
	{
		bool first = true;
		foreach (KeyValuePair<string, int> pair in counters)
		{
			if (!first)
			{
				sb.Append(serialisationSeparator);
			}
			first = false;
			sb.Append(pair.Key).Append(countSeparator).Append(SerialisationUtility.Serialise(pair.Value));
		}
	}
}
