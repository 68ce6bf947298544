/*
 * Switches off the hit chase collider after a short delay.
 */
using UnityEngine;

public class ChaseDisableColliderOnCollision : ChaseCharacterCollision 
{
	public float delay = 0.1f;

	protected override void OnCollided(ChaseCollider collider)
	{
		collider.DisableAfterTime(delay);
	}
}
