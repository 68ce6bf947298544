/*
 * Keeps one persistent instance that holds each saved object's string, keyed by its serialisation
 * guid and loaded from SavePrefs under the active save-game key. Behaviours fetch their string
 * through GetSaveString, which also marks the manager as used. UpdateSaveData gathers fresh
 * strings from every SerialisationBehaviour and the achievement list. SaveFile then writes them
 * back as one '|'-joined key/value text. Neither step does anything until GetSaveString has been
 * called at least once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;
using System.Globalization;

public class SerialisationManager : MonoBehaviour {

	public const string lastActiveSaveGameKey = "currentSaveGame";
	const string defaultSaveGameName = "saveGameDefault";
	const char separator = '|';

	public string currentSaveGameKey { get; private set; }
	public static SerialisationManager instance { get; private set; }

	Dictionary<string, string> serialisedData = new Dictionary<string, string>();

	StringBuilder saveStringBuilder = new StringBuilder(256);
	private bool hasBeenUsed = false;
	private string sceneEntryName;

	// Use this for initialization
	public void Awake () {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(this);

			LoadFile();
		} else {
            // A second copy destroys itself, so only the first instance loads and saves.
            Destroy(gameObject);
		}
	}

	private void LoadFile() {
		currentSaveGameKey = SavePrefs.GetString(lastActiveSaveGameKey, defaultSaveGameName);
		Debug.Log("Loading save game " + currentSaveGameKey);
		string[] splitArr = SavePrefs.GetString(currentSaveGameKey, string.Empty).Split(separator);

		// An empty save splits into one element, so there is nothing to read and achievements are
		// not loaded.
		if (splitArr.Length <= 1) {
			return;
		}

		// Entries alternate key and value: the text a|b|c|d gives a→b and c→d.
		for (int i = 0; i < splitArr.Length; i += 2) {
			serialisedData[splitArr[i]] = splitArr[i + 1];
		}

		AchievementManager.Deserialise();
	}

	private void OnApplicationQuit()
	{
		// save the game on quit as well as a pause event (which may not always fire when an app is closed)
		UpdateSaveData();
		SaveFile();
	}

	public void UpdateSaveData() {
		if (!hasBeenUsed) {
			return;
		}
		var foundSerialisedObjects = FindObjectsOfType<SerialisationBehaviour>();
		foreach (var s in foundSerialisedObjects) {
			string key = s.serialisationGuid;
			// The shared builder is cleared for each object so strings don't run together.
			saveStringBuilder.Length = 0;
			s.GetSerialisedString(saveStringBuilder);
			serialisedData[key] = saveStringBuilder.ToString();
		}

		saveStringBuilder.Length = 0;
		AchievementManager.GetSerialisedString(saveStringBuilder);
		serialisedData[AchievementManager.serialisationGuid] = saveStringBuilder.ToString();

		print("save data updated");
	}

	public void SaveFile() {
		if (!hasBeenUsed) {
			return;
		}

		StringBuilder sb = new StringBuilder();
		foreach (var pair in serialisedData) {
			sb.Append(pair.Key.ToString(CultureInfo.InvariantCulture));
			sb.Append(separator);
			sb.Append(pair.Value);
			sb.Append(separator);
		}

		// Drops the final separator so the text keeps the key|value|... layout that LoadFile
		// splits.
		if (sb.Length > 0) {
			sb.Remove(sb.Length - 1, 1);
		}

		// Records which save game was active so the next LoadFile reads the same key.
		SavePrefs.SetString(lastActiveSaveGameKey, currentSaveGameKey);
		SavePrefs.SetString(currentSaveGameKey, sb.ToString());
		SavePrefs.Save();
	}

	public bool GetSaveString(string identifier, out string value) {
		hasBeenUsed = true;
		value = string.Empty;
		if (!serialisedData.ContainsKey(identifier)) {
			return false;
		}
		
		value = serialisedData[identifier];
		return true;
	}

	public void Destroy()
	{
		Destroy(gameObject);

		if (this == instance) {
			instance = null;
		}
	}


}
