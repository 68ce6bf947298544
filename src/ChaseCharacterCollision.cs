/*
 * Base class for chase reactions: passes each 2D collision with a "ChaseCollider"-tagged object,
 * together with its ChaseCollider component, to OnCollided.
 */
using UnityEngine;

public abstract class ChaseCharacterCollision : MonoBehaviour 
{
	protected abstract void OnCollided(ChaseCollider collider);

	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.collider.tag == "ChaseCollider")
		{
			OnCollided(coll.collider.GetComponent<ChaseCollider>());
		}
	}
}
