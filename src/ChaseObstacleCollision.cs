/*
 * For bad colliders, sends "OnCollided" to the hit object's components, then raises
 * OnHitBadCollider; good colliders are ignored.
 */
using UnityEngine;
using System;

public class ChaseObstacleCollision : ChaseCharacterCollision
{
	public event Action OnHitBadCollider;

	protected override void OnCollided (ChaseCollider collider)
	{
		if(collider.collisionType == ChaseCollider.CollisionType.Bad)
		{
			collider.SendMessage("OnCollided", this, SendMessageOptions.DontRequireReceiver);

			if(OnHitBadCollider != null)
			{
				OnHitBadCollider();
			}
		}
	}
}
