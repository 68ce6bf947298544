using UnityEngine;
using System.Collections;

/// <summary>
/// Loads scenes by name. When the scene holds a LevelLoadManager with an iris prefab, the iris
/// closes first, the scene loads behind it and the iris opens again in the new scene; otherwise
/// the scene loads at the end of the frame.
/// </summary>
public class LevelLoadManager : MonoBehaviour
{
	public static LevelLoadManager instance { get; private set; }

	// Instantiated for each load; it keeps itself alive across the load and destroys itself once
	// open again.
	public LoadSceneIris irisPrefab;

	// The iris of the load in progress; further loads are ignored until it is gone.
	static LoadSceneIris activeIris;
	public static bool loading { get { return activeIris != null; } }

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// saveGame stores every saved object's state of this scene and writes the save first; callers
	/// that already saved pass false.
	/// </summary>
	public static void LoadLevel(string sceneName, bool saveGame)
	{
		if (activeIris != null)
		{
			return;
		}

		if (saveGame && SerialisationManager.instance != null)
		{
			SerialisationManager.instance.UpdateSaveData();
			SerialisationManager.instance.SaveFile();
		}

		if (instance != null && instance.irisPrefab != null)
		{
			// The iris starts closing as soon as it exists, and runs the load on itself since it
			// outlives this scene.
			activeIris = Instantiate(instance.irisPrefab);
			activeIris.StartCoroutine(LoadBehindIris(activeIris, sceneName));
		}
		else
		{
			Application.LoadLevel(sceneName);
		}
	}

	static IEnumerator LoadBehindIris(LoadSceneIris iris, string sceneName)
	{
		yield return null;
		while (iris.animating)
		{
			yield return null;
		}
		Application.LoadLevel(sceneName);
		// The load happens at the end of this frame; one more frame lets the new scene wake.
		yield return null;
		yield return null;
		iris.Open();
	}
}
