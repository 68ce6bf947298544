/*
 * On a collision message, plays categoryName's next sound, which follows this object.
 */
using UnityEngine;

public class ChasePlayAudioOnCollision : MonoBehaviour 
{
	public string categoryName;

	void OnCollided(ChaseCharacterCollision characterCollision)
	{
		ChaseAudioContainer.instance.PlaySoundFromCategory(categoryName, transform);
	}
}
