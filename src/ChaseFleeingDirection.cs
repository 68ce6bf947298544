/*
 * Direction marker read by ChaseFleeingCharacterController and drawn in the editor as an up or
 * down arrow icon.
 */
using UnityEngine;

public class ChaseFleeingDirection : MonoBehaviour 
{
	public enum Direction
	{
		Up, 
		Down
	}

	public Direction direction;

	void OnDrawGizmos()
	{
		if(direction == Direction.Up)
		{
			Gizmos.DrawIcon(transform.position, "Icons/arrow-up.png");
		}
		else{
			Gizmos.DrawIcon(transform.position, "Icons/arrow-down.png");
		}
	}
}
