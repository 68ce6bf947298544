/*
 * Static instance points to the most recently awakened pickup. A good collider hit raises
 * onHitPickup, then sends "OnHitPlayer" to the hit object without requiring a receiver.
 */
using UnityEngine;
using System;

public class ChasePickup : ChaseCharacterCollision 
{
	public static ChasePickup instance {get; private set;}

	public event Action onHitPickup;

	void Awake()
	{
		instance = this;	
	}

	protected override void OnCollided (ChaseCollider collider)
	{
		if(collider.collisionType == ChaseCollider.CollisionType.Good)
		{

			if(onHitPickup != null)
			{
				onHitPickup();
			}

			collider.SendMessage("OnHitPlayer", SendMessageOptions.DontRequireReceiver);
		}
	}
}
