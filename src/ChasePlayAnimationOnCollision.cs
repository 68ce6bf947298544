/*
 * Starts the child "Sprite" animator's Default state at a random point, so obstacles animate out
 * of step, and plays Collided when a collision message arrives.
 */
using UnityEngine;

public class ChasePlayAnimationOnCollision : MonoBehaviour 
{
	const string collisionStateName = "Collided";
	const string startSTateName = "Default";

	private Animator animator;

	void Awake()
	{
		animator = transform.Find("Sprite").GetComponent<Animator>();
		animator.Play(startSTateName, -1, Random.Range(0.0f, 1.0f));
	}


	void OnCollided(ChaseCharacterCollision characterCollision)
	{
		animator.Play(collisionStateName);
	}
}
