/*
 * Stores string settings either in Unity PlayerPrefs or, once a save file is chosen, in an
 * in-memory dictionary. That dictionary is written to the file as one delimiter-joined text of
 * alternating keys and values. An empty filename means PlayerPrefs mode, and UseSaveFile switches
 * mode and reloads the dictionary from disk.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using System.IO;

public static class SavePrefs {
	public static char delimeter = '~';

	static string currentFilename = string.Empty;
	static Dictionary<string, object> saveDict = new Dictionary<string, object>();

	public static bool UsingPlayerPrefs => string.IsNullOrEmpty(currentFilename);

	public static void UsePlayerPrefs() {
		saveDict.Clear();
		currentFilename = string.Empty;
	}

	public static void UseSaveFile(string filename) {
		currentFilename = filename;
		saveDict.Clear();
		LoadFromFile();
	}

	public static void Save() {
		if (UsingPlayerPrefs) {
			PlayerPrefs.Save();
			return;
		}

		StringBuilder sb = new StringBuilder();
		int count = 0;
		foreach (KeyValuePair<string, object> pair in saveDict) {
			count++;
			sb.Append(pair.Key);
			sb.Append(delimeter);
			sb.Append(pair.Value.ToString());
			// No delimiter follows the last value, so {a:1, b:x} is written as a~1~b~x.
			if (count < saveDict.Count) {
				sb.Append(delimeter);
			}
		}

		File.WriteAllText(currentFilename, sb.ToString());
	}

	static bool LoadFromFile() {
		try {
			if (File.Exists(currentFilename)) {
				string fileText = File.ReadAllText(currentFilename);
				string[] splitData = fileText.Split(delimeter);

				// Reads pairs only while a value index exists, so a trailing key without a value
				// is dropped.
				for (int i = 0; i * 2 + 1 < splitData.Length; i++) {
					int keyIndex = i * 2;
					int valueIndex = i * 2 + 1;

					string currentKey = splitData[keyIndex];
					string currentValue = splitData[valueIndex];

					int intVal;
					float floatVal;
					object val = currentValue;
					// Numeric values load as int or float, so GetString returns its default for
					// them even though they were saved as text.
					if (int.TryParse(currentValue, out intVal)) {
						val = intVal;
					} else if (float.TryParse(currentValue, out floatVal)) {
						val = floatVal;
					}
					// Add throws on a duplicate key; the catch then stops loading and keeps the
					// pairs already added.
					saveDict.Add(currentKey, val);
				}

			}
		}
		catch {
			return false;
		}

		return false;
	}

	public static void SetString(string key, string value) {
		if (UsingPlayerPrefs) {
			PlayerPrefs.SetString(key, value);
		} else {
			saveDict[key] = value;
		}
	}

	public static string GetString(string key) {
		return GetString(key, string.Empty);
	}

	public static string GetString(string key, string defaultValue) {
		if (UsingPlayerPrefs) {
			return PlayerPrefs.GetString(key, defaultValue);
		}
		if (saveDict.ContainsKey(key)) {
			var val = saveDict[key];
			if (val is string)
				return (string)val;
		}

		return defaultValue;
	}
}
