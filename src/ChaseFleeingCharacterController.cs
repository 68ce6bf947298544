/*
 * Steers a fleeing chase character when it enters a direction marker: Up moves one lane with
 * direction -1, as the up arrow does, and Down moves with +1.
 */
using UnityEngine;
using ChaseSequence;

public class ChaseFleeingCharacterController : MonoBehaviour {

	
	private ChaseCharacterMover mover;
	

	void Awake()
	{
		mover = GetComponent<ChaseCharacterMover>();
	}

	void OnTriggerEnter2D(Collider2D other) 
	{
		if(other.tag == "ChaseFleeingDirection")
		{
			ChaseFleeingDirection.Direction dir = other.GetComponent<ChaseFleeingDirection>().direction;
			
			if(dir == ChaseFleeingDirection.Direction.Up)
			{
				mover.Move(-1, false);
			}
			else{
				mover.Move(1, false);
			}
		}
	}
}
