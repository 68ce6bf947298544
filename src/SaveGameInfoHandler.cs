using UnityEngine;
using System.Globalization;

/// <summary>
/// Persistent keeper of the save slots shown in the load menu. Each slot is a save-game key
/// (slotNamePrefix + index) whose data SerialisationManager reads; its progress and last level are
/// kept beside it under key + infoKeySuffix as "progress;lastLevel". Keep it on its own object:
/// a slot switch destroys SerialisationManager's object.
/// </summary>
public class SaveGameInfoHandler : MonoBehaviour
{
	[System.Serializable]
	public class SaveGameInfo
	{
		// Below zero: the slot has never been played.
		public float progress = -1f;
		public string lastLevel = string.Empty;
		public string name;
	}

	public static SaveGameInfoHandler instance { get; private set; }

	const string slotNamePrefix = "UnusedSaveGame";
	const string infoKeySuffix = "Info";
	const char separator = ';';

	public int slotCount = 3;
	public string newGameSceneName = "PrologueTitleCard";
	public string mainMenuSceneName = "MainMenu";
	// The episode's levels in story order; progress is how far along them the last level is.
	public string[] levelOrder = new string[0];

	public SaveGameInfo[] saveGameInfos;

	// Set once a slot is played in this session; only then are entered levels recorded.
	bool playing;

	public bool hasCurrentSaveGame
	{
		get
		{
			SaveGameInfo info = GetInfo(CurrentSaveGameName);
			return info != null && info.progress >= 0f;
		}
	}

	static string CurrentSaveGameName
	{
		get { return SavePrefs.GetString(SerialisationManager.lastActiveSaveGameKey); }
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		saveGameInfos = new SaveGameInfo[slotCount];
		for (int i = 0; i < slotCount; ++i)
		{
			saveGameInfos[i] = ReadInfo(slotNamePrefix + i);
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void OnLevelWasLoaded(int level)
	{
		if (playing && Application.loadedLevelName != mainMenuSceneName)
		{
			RecordCurrentLevel();
		}
	}

	/// <summary>
	/// True when the last played save game is a slot that holds a game, so Continue can resume it.
	/// </summary>
	public static bool HasDefaultSaveGame()
	{
		string name = CurrentSaveGameName;
		return !string.IsNullOrEmpty(name) && ReadInfo(name).progress >= 0f;
	}

	public void LoadCurrentGame()
	{
		LoadGame(CurrentSaveGameName);
	}

	/// <summary>
	/// Makes the named slot the current save game and loads the level it was left in.
	/// </summary>
	public void LoadGame(string saveGameName)
	{
		// A load that LevelLoadManager would drop changes no save.
		if (LevelLoadManager.loading)
		{
			return;
		}
		SaveGameInfo info = GetInfo(saveGameName);
		if (info == null)
		{
			Debug.LogError("No save game named " + saveGameName);
			return;
		}
		SwitchSaveGame(saveGameName);
		playing = true;
		LevelLoadManager.LoadLevel(string.IsNullOrEmpty(info.lastLevel) ? newGameSceneName : info.lastLevel, false);
	}

	/// <summary>
	/// Empties the slot and starts a new game in it; a negative index means the current slot.
	/// </summary>
	public void ResetAndLoadNewGame(int index)
	{
		if (LevelLoadManager.loading)
		{
			return;
		}
		if (index < 0 || index >= saveGameInfos.Length)
		{
			index = Mathf.Max(0, System.Array.IndexOf(saveGameInfos, GetInfo(CurrentSaveGameName)));
		}
		SaveGameInfo info = saveGameInfos[index];
		ClearSlot(info);
		info.progress = 0f;
		info.lastLevel = newGameSceneName;
		WriteInfo(info);
		LoadGame(info.name);
	}

	/// <summary>
	/// Records where the current game is and gathers every object's state into the save data,
	/// then goes; the caller writes the file.
	/// </summary>
	public void SerialiseAndDestroy()
	{
		if (playing)
		{
			RecordCurrentLevel();
		}
		if (SerialisationManager.instance != null)
		{
			SerialisationManager.instance.UpdateSaveData();
		}
		Destroy(gameObject);
	}

	// The slot key is private to SerialisationManager, so a new manager is made to read the slot.
	void SwitchSaveGame(string saveGameName)
	{
		SavePrefs.SetString(SerialisationManager.lastActiveSaveGameKey, saveGameName);
		SavePrefs.Save();
		if (SerialisationManager.instance != null)
		{
			SerialisationManager.instance.Destroy();
		}
		new GameObject("SerialisationManager").AddComponent<SerialisationManager>();
	}

	void RecordCurrentLevel()
	{
		SaveGameInfo info = GetInfo(CurrentSaveGameName);
		if (info == null)
		{
			return;
		}
		info.lastLevel = Application.loadedLevelName;
		int order = System.Array.IndexOf(levelOrder, info.lastLevel);
		float progress = order < 0 ? 0f : (order + 1f) / levelOrder.Length;
		info.progress = Mathf.Max(info.progress, progress);
		WriteInfo(info);
	}

	/// <summary>
	/// Empties the current slot and drops the loaded data, so nothing writes the old game back.
	/// </summary>
	public void ResetCurrentSaveGame()
	{
		SaveGameInfo info = GetInfo(CurrentSaveGameName);
		if (info != null)
		{
			ClearSlot(info);
			SwitchSaveGame(info.name);
			playing = false;
		}
	}

	void ClearSlot(SaveGameInfo info)
	{
		info.progress = -1f;
		info.lastLevel = string.Empty;
		SavePrefs.SetString(info.name, string.Empty);
		WriteInfo(info);
	}

	SaveGameInfo GetInfo(string saveGameName)
	{
		foreach (SaveGameInfo info in saveGameInfos)
		{
			if (info.name == saveGameName)
			{
				return info;
			}
		}
		return null;
	}

	static SaveGameInfo ReadInfo(string saveGameName)
	{
		SaveGameInfo info = new SaveGameInfo();
		info.name = saveGameName;
		string[] tokens = SavePrefs.GetString(saveGameName + infoKeySuffix).Split(separator);
		float progress;
		if (tokens.Length == 2 && float.TryParse(tokens[0], NumberStyles.Float, CultureInfo.InvariantCulture, out progress))
		{
			info.progress = progress;
			info.lastLevel = tokens[1];
		}
		return info;
	}

	static void WriteInfo(SaveGameInfo info)
	{
		SavePrefs.SetString(info.name + infoKeySuffix, info.progress.ToString(CultureInfo.InvariantCulture) + separator + info.lastLevel);
		SavePrefs.Save();
	}
}
