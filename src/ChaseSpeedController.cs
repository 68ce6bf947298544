/*
 * Holds the chase speed that lane moves and fleeing scale by; highestSpeed is the speed at the
 * start, before anything slows the chase down.
 */
using UnityEngine;

public class ChaseSpeedController : MonoBehaviour
{
	public static ChaseSpeedController instance { get; private set; }

	public float speed = 1.0f;
	public float highestSpeed { get; private set; }

	void Awake()
	{
		instance = this;
		highestSpeed = speed;
	}
}
