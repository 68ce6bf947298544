/*
 * Marks an object as a good or bad chase hit. Its collider can be switched off after a delay.
 * Enabling the object again turns the collider back on and puts the rigidbody to sleep. A pickup
 * the player hit ("OnHitPlayer") is hidden.
 */
using UnityEngine;

public class ChaseCollider : MonoBehaviour 
{
	public enum CollisionType
	{
		Good, 
		Bad
	}

	public CollisionType collisionType = CollisionType.Bad;

	private Collider2D cachedCollider;
	private Rigidbody2D cachedRigidbody;

	void Awake()
	{
		cachedCollider = GetComponent<Collider2D>();
		cachedRigidbody = GetComponent<Rigidbody2D>();
	}

	public void DisableAfterTime(float delay)
	{
		Invoke("Disable", delay);
	}

	void Disable()
	{
		GetComponent<Collider2D>().enabled = false;
	}


	void OnHitPlayer()
	{
		gameObject.SetActive(false);
	}

	void OnEnable()
	{
		cachedCollider.enabled = true;
		cachedRigidbody.Sleep();
	}
}
