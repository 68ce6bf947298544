/*
 * When an object tagged tagToTriggerOn enters, hides one sprite object and shows the other.
 */
using UnityEngine;

public class ChaseOnTriggerChangeSprite : MonoBehaviour 
{
	public GameObject spriteToEnable;
	public GameObject spriteToDisable;
	
	public string tagToTriggerOn = "Oranges";

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == tagToTriggerOn)
		{
			spriteToDisable.SetActive(false);
			spriteToEnable.SetActive(true);
		}
	}
}
