/*
 * Shows or hides a set of objects, toggled by the H key or by a fourth touch beginning while four
 * are down.
 */
using UnityEngine;

public class ToggleGUI : MonoBehaviour
{
	public GameObject[] gameObjects;

	/// <summary>
	/// Static, so the hidden state is shared by every instance and applied to objects that start
	/// later.
	/// </summary>
	static bool dontShow = false;

	void Start()
	{
		foreach(GameObject go in gameObjects)
		{
			go.SetActive(!dontShow);
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.H) || (Input.touchCount == 4 && Input.GetTouch(3).phase == TouchPhase.Began))
		{
			dontShow = !dontShow;
			foreach(GameObject go in gameObjects)
			{
				go.SetActive(!dontShow);
			}
		}
	}
}
