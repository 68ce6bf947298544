/*
 * Holds a mover and a lane index; it has no behaviour of its own.
 */
using UnityEngine;

public class ChaseClickTrigger : MonoBehaviour 
{
	public ChaseSequence.ChaseCharacterMover mover;
	public int laneIndex;


}
