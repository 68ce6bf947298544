/*
 * Subscribes in Start; on chase success, makes the mouse cursor visible and loads levelToLoad.
 */
using UnityEngine;

public class ChaseGotoNextSceneOnSuccess : MonoBehaviour 
{
	public string levelToLoad;
	
	void Start () 
	{
		ChaseProgressManager.instance.onChaseSuccesful += LoadLevel;
	}

	void LoadLevel()
	{
		// show the mouse cursor
		Cursor.visible=true;
		
		LevelLoadManager.LoadLevel(levelToLoad, false);
	}
}
