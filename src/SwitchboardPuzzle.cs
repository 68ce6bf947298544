using UnityEngine;
using System.Text;

/// <summary>
/// The telegram switchboard: two wires the player can grab, a hang-up sound, the board sprites and
/// the safe it unlocks. Whether the safe is unlocked is saved; loading an unlocked board shows it
/// solved again.
/// </summary>
public class SwitchboardPuzzle : SerialisationBehaviour {

	[System.Serializable]
	public class Wire {
		public bool canBeGrabbed = true;
	}

	public Wire BlueWire = new Wire();
	public Wire RedWire = new Wire();

	public bool canPlaySound = true;
	public SoundSource HangupSound;

	// Each board renderer gets the solved sprite at the same index.
	public SpriteRenderer[] boardSprites = new SpriteRenderer[0];
	public Sprite[] solvedSprites = new Sprite[0];

	// The closed safe door, hidden once the safe is unlocked.
	public GameObject safeDoor;
	public bool safeUnlocked;

	public override bool IsSingleInstance {
		get { return false; }
	}

	/// <summary>
	/// Shows the board in its solved state.
	/// </summary>
	public void SetSprites() {
		for (int i = 0; i < boardSprites.Length && i < solvedSprites.Length; i++) {
			if (boardSprites[i] != null) {
				boardSprites[i].sprite = solvedSprites[i];
			}
		}
	}

	public void unlockSafe() {
		safeUnlocked = true;
		if (safeDoor != null) {
			safeDoor.SetActive(false);
		}
	}

	protected override void DeserialiseTokens(string[] tokens) {
		if (SerialisationUtility.DeserialiseBool(tokens[0])) {
			SetSprites();
			unlockSafe();
		}
	}

	public override void GetSerialisedString(StringBuilder sb) {
		sb.Append(SerialisationUtility.Serialise(safeUnlocked));
	}
}
