/*
 * Scrolls the obstacle left at speed units per second until a collision message stops it; enabling
 * it again restarts it.
 */
using UnityEngine;

public class ChaseMovingObstacle : MonoBehaviour 
{
	public float speed = 5.0f;

	private bool active = true;

	void Update () 
	{
		if(active)
		{
			transform.Translate(Vector3.left * speed * Time.deltaTime);
		}
	}
	
	void OnCollided(ChaseCharacterCollision characterCollision)
	{
		active = false;
	}

	void OnEnable()
	{
		active = true;
	}
}
