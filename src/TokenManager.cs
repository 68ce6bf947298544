using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Named story tokens given and taken by conversations and tested by conditional events. The set is
/// saved under the shared guid "TokenManager", so every scene's manager sees the same tokens.
/// </summary>
public class TokenManager : SerialisationBehaviour {

	public static TokenManager instance;

	public List<string> tokens = new List<string>();

	public override bool IsSingleInstance {
		get { return true; }
	}

	void Awake() {
		instance = this;
		// One manager per scene, always saved under the type name.
		if (string.IsNullOrEmpty(serialisationGuid)) {
			GenerateSerialisationGuid();
		}
	}

	/// <summary>
	/// Holding a token is a yes/no state, so giving one already held changes nothing.
	/// </summary>
	public void AddToken(string token) {
		if (!tokens.Contains(token)) {
			tokens.Add(token);
		}
	}

	public void TakeToken(string token) {
		tokens.Remove(token);
	}

	public bool HasToken(string token) {
		return tokens.Contains(token);
	}

	protected override void DeserialiseTokens(string[] savedTokens) {
		tokens.Clear();
		foreach (string token in savedTokens) {
			// An empty set is saved as "", which splits into one empty part.
			if (token.Length > 0) {
				AddToken(token);
			}
		}
	}

	/// <summary>
	/// Example: tokens "metGavin" and "hasKey" give "metGavin#hasKey".
	/// </summary>
	public override void GetSerialisedString(StringBuilder sb) {
		for (int i = 0; i < tokens.Count; i++) {
			if (i > 0) {
				sb.Append(serialisationSeparator);
			}
			sb.Append(tokens[i]);
		}
	}
}
