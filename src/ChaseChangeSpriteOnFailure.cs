/*
 * On chase failure, swaps the running sprite for the failure sprite and moves the hit sprite to a
 * very distant position.
 */
using UnityEngine;

public class ChaseChangeSpriteOnFailure : MonoBehaviour {

	public GameObject runSprite;
	public GameObject failSprite;
	public GameObject hitSpriteToDisplace;
	
	void Start () 
	{
		ChaseProgressManager.instance.onChaseFailed += OnFailure;

	}

	void OnFailure()
	{
		runSprite.SetActive(false);
		failSprite.SetActive(true);

		hitSpriteToDisplace.transform.position = new Vector3(99999.0f, 999999.0f, 99999.0f);
	}
}
