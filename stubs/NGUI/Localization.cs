// Stand-in for NGUI's Localization (no NGUI here): reads Localization.csv ("KEY,English,<Other>...") beside the program; the language is kept in pref "Language".
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class Localization
{
	const string languagePref = "Language";

	static Localization mInstance;

	/// <summary>Made on first use from AppContext.BaseDirectory/Localization.csv.</summary>
	public static Localization instance
	{
		get
		{
			if (mInstance == null) mInstance = new Localization(Path.Combine(AppContext.BaseDirectory, "Localization.csv"));
			return mInstance;
		}
	}

	string[] mLanguages = new string[0];
	TextAsset[] mLanguageAssets = new TextAsset[0];
	Dictionary<string, string[]> mTable = new Dictionary<string, string[]>();

	Localization(string path)
	{
		if (!File.Exists(path))
		{
			Debug.LogError("Localization: no file " + path);
			return;
		}
		List<List<string>> rows = ParseCsv(File.ReadAllText(path));
		if (rows.Count == 0) return;
		List<string> header = rows[0];
		mLanguages = header.GetRange(1, header.Count - 1).ToArray();
		mLanguageAssets = new TextAsset[mLanguages.Length];
		for (int i = 0; i < mLanguages.Length; ++i)
		{
			mLanguageAssets[i] = new TextAsset();
			mLanguageAssets[i].name = mLanguages[i];
		}
		for (int r = 1; r < rows.Count; ++r)
		{
			List<string> row = rows[r];
			if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
			string[] values = new string[mLanguages.Length];
			for (int i = 0; i < values.Length; ++i)
				values[i] = i + 1 < row.Count ? row[i + 1].Replace("\\n", "\n") : "";
			mTable[row[0]] = values;
		}
	}

	/// <summary>One TextAsset per language column, named after the language.</summary>
	public TextAsset[] languages { get { return mLanguageAssets; } }

	/// <summary>The pref "Language" if it names a known language, else the first language of the file.</summary>
	public string currentLanguage
	{
		get
		{
			string saved = PlayerPrefs.GetString(languagePref, "");
			if (Array.IndexOf(mLanguages, saved) >= 0) return saved;
			return mLanguages.Length > 0 ? mLanguages[0] : "";
		}
		set
		{
			if (Array.IndexOf(mLanguages, value) < 0)
			{
				Debug.LogWarning("Localization: unknown language " + value);
				return;
			}
			PlayerPrefs.SetString(languagePref, value);
			foreach (UILocalize loc in UILocalize.active.ToArray()) loc.Localize();
		}
	}

	/// <summary>The key's text in the current language; an empty cell falls back to the first language, a missing key gives the key.</summary>
	public string Get(string key)
	{
		string[] values;
		if (key == null || !mTable.TryGetValue(key, out values)) return key;
		int index = Array.IndexOf(mLanguages, currentLanguage);
		if (index >= 0 && !string.IsNullOrEmpty(values[index])) return values[index];
		return values.Length > 0 && !string.IsNullOrEmpty(values[0]) ? values[0] : key;
	}

	/// <summary>Rows of fields; quoted fields may hold commas, line breaks and doubled quotes.</summary>
	static List<List<string>> ParseCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false, any = false;
		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];
			if (quoted)
			{
				if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); ++i; }
				else if (c == '"') quoted = false;
				else field.Append(c);
			}
			else if (c == '"') { quoted = true; any = true; }
			else if (c == ',') { row.Add(field.ToString()); field.Length = 0; any = true; }
			else if (c == '\r') { }
			else if (c == '\n')
			{
				if (any || field.Length > 0) row.Add(field.ToString());
				if (row.Count > 0) rows.Add(row);
				row = new List<string>();
				field.Length = 0;
				any = false;
			}
			else { field.Append(c); any = true; }
		}
		if (any || field.Length > 0) row.Add(field.ToString());
		if (row.Count > 0) rows.Add(row);
		return rows;
	}
}
