/*
 * On chase success, raises the wave spawner's difficulty. When an object with tagToTriggerOn first
 * enters, removes the progress manager, disables the dodge handler and loads sceneToGoTo after
 * timeBeforeNextLevel seconds. Any entering object with a listed animation tag is put into flee
 * mode.
 */
using UnityEngine;
using System.Collections;

public class ChaseEndChase : MonoBehaviour 
{
	public string tagToTriggerOn = "Oranges";

	public string sceneToGoTo = string.Empty;

	public int levelCompleteDifficulty = 4;

	public float timeBeforeNextLevel = 4.0f;

	public string[] tagToTriggerAnimationsOn;

	private bool activated;

	void Start()
	{
		ChaseProgressManager.instance.onChaseSuccesful += OnChaseSuccesful;
	}

	void OnChaseSuccesful()
	{
		ChaseSequence.ChaseWaveSpawner.instance.SetDifficulty(levelCompleteDifficulty);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == tagToTriggerOn && !activated)
		{
			activated = true;

			Destroy(ChaseProgressManager.instance);

			ChaseDodgeHandler dodgeHandler = (ChaseDodgeHandler)FindObjectOfType(typeof(ChaseDodgeHandler));

			StartCoroutine(WaitThenGotoNextScene());

			dodgeHandler.enabled = false;
		}

		// This loop runs on every entry, not only the first, and needs a ChaseCharacterMover on
		// the entering object.
		foreach(string tag in tagToTriggerAnimationsOn)
		{
			if(other.CompareTag(tag))
			{
				other.GetComponent<ChaseSequence.ChaseCharacterMover>().SetToFleeMode();
			}
		}
	}


	IEnumerator WaitThenGotoNextScene()
	{
		yield return new WaitForSeconds(timeBeforeNextLevel);

		//Goto next scene
		LevelLoadManager.LoadLevel(sceneToGoTo, false);
	}

}
