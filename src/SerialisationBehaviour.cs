using UnityEngine;
using System.Text;

/// <summary>
/// Base for scene objects whose state is stored under serialisationGuid and restored in Start.
/// </summary>
public abstract class SerialisationBehaviour : MonoBehaviour {

	public string serialisationGuid;

	public abstract bool IsSingleInstance { get; }
	protected char serialisationSeparator = '#';

	// Needs to be run before any serialisation occurs so children are initialised.
	public virtual void Reset() {
		GenerateSerialisationGuid();
	}

	// makes a guid for serialisation (for this item) and enforces a single instance for things such as the TimePieceBehaviour that have one instance in a scene (but potentially more than one dialogue sequence)
	public void GenerateSerialisationGuid() {
		if (IsSingleInstance) {
			serialisationGuid = GetType().Name;
		} else {
			serialisationGuid = System.Guid.NewGuid().ToString();
		}
	}

	/// <summary>
	/// Objects without a guid, or with no saved entry, keep their scene defaults.
	/// </summary>
	public virtual void Start() {
		Deserialise();
	}

	private void Deserialise() {
		string valueString;
		if (!string.IsNullOrEmpty(serialisationGuid)) {
			if (SerialisationManager.instance.GetSaveString(serialisationGuid, out valueString)) {
				DeserialiseTokens(valueString.Split(serialisationSeparator));
			}
		}

	}

	protected abstract void DeserialiseTokens (string[] tokens);
	public abstract void GetSerialisedString(StringBuilder sb);
}
