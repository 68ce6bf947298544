/*
 * Holds a dialogue label plus normal and large font sizes and offsets; it does nothing itself.
 */
using UnityEngine;

public class DialogueGUI : MonoBehaviour
{
	public UILabel label;

	public int normalSize = 31;
	public int largeSize = 50;

	public int normalOffset = 100;
	public int largeOffset = 150;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
