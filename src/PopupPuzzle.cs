using UnityEngine;
using System.Text;

/// <summary>
/// A puzzle shown in a popup. Once completed it shows its solved look, and the completed flag is
/// saved so the puzzle stays solved after loading.
/// </summary>
public class PopupPuzzle : SerialisationBehaviour {

	public bool completed;

	// Switched on / off when the puzzle is complete.
	public GameObject[] showWhenComplete = new GameObject[0];
	public GameObject[] hideWhenComplete = new GameObject[0];

	public override bool IsSingleInstance {
		get { return false; }
	}

	/// <summary>
	/// Applies the solved look; it does nothing while completed is false.
	/// </summary>
	public void puzzleComplete() {
		if (!completed) {
			return;
		}
		foreach (GameObject go in showWhenComplete) {
			if (go != null) {
				go.SetActive(true);
			}
		}
		foreach (GameObject go in hideWhenComplete) {
			if (go != null) {
				go.SetActive(false);
			}
		}
	}

	protected override void DeserialiseTokens(string[] tokens) {
		completed = SerialisationUtility.DeserialiseBool(tokens[0]);
		puzzleComplete();
	}

	public override void GetSerialisedString(StringBuilder sb) {
		sb.Append(SerialisationUtility.Serialise(completed));
	}
}
