/*
 * Tracks how far the player has pulled away in the chase. A bad obstacle that passes the player
 * without touching it is a successful dodge and raises progress by dodgeStep; a pickup raises it by
 * pickupStep; a bad hit fails a dodge and lowers it. Progress reaching 1 wins
 * the chase; failuresToFail failed dodges lose it, count the retry in a ChaseFailureMessage and
 * reload the scene after restartDelay, unless the manager has been removed by then. The hint shows
 * once the chase has been failed before.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

public class ChaseProgressManager : MonoBehaviour
{
	public static ChaseProgressManager instance { get; private set; }

	public float progress = 0.5f;
	public float dodgeStep = 0.1f;
	public float pickupStep = 0.05f;
	public int failuresToFail = 3;
	public float restartDelay = 3.0f;
	public GameObject hint;

	public event Action<float> onDodgeFailed;
	public event Action<float> onDodgeSuccesful;
	public event Action onChaseFailed;
	public event Action onChaseSuccesful;

	public int timesFailed { get; private set; }
	private int failures;
	private bool finished;
	private Collider2D player;
	private HashSet<ChaseCollider> passed = new HashSet<ChaseCollider>();

	void Awake()
	{
		instance = this;
		ChaseFailureMessage message = ChaseFailureMessage.GetMessage();
		timesFailed = message != null ? message.timesFailed : 0;
		if(hint != null){ hint.SetActive(timesFailed > 0); }
	}

	void Start()
	{
		foreach(ChaseObstacleCollision collision in FindObjectsOfType<ChaseObstacleCollision>())
		{
			collision.OnHitBadCollider += DodgeFailed;
			player = collision.GetComponent<Collider2D>();
		}
		if(ChasePickup.instance != null)
		{
			ChasePickup.instance.onHitPickup += PickedUp;
		}
	}

	// An obstacle that ever touches the player is no dodge; one wholly behind it is.
	void Update()
	{
		if(player == null){ return; }
		foreach(ChaseCollider obstacle in FindObjectsOfType<ChaseCollider>())
		{
			if(obstacle.collisionType != ChaseCollider.CollisionType.Bad || passed.Contains(obstacle)){ continue; }
			Bounds bounds = obstacle.GetComponent<Collider2D>().bounds;
			if(bounds.Intersects(player.bounds))
			{
				passed.Add(obstacle);
			}
			else if(bounds.max.x < player.bounds.min.x)
			{
				passed.Add(obstacle);
				DodgeSuccesful(dodgeStep);
			}
		}
	}

	void PickedUp()
	{
		DodgeSuccesful(pickupStep);
	}

	void DodgeSuccesful(float step)
	{
		if(finished){ return; }
		progress = Mathf.Clamp01(progress + step);
		if(onDodgeSuccesful != null){ onDodgeSuccesful(progress); }
		if(progress >= 1.0f)
		{
			finished = true;
			if(onChaseSuccesful != null){ onChaseSuccesful(); }
		}
	}

	void DodgeFailed()
	{
		if(finished){ return; }
		progress = Mathf.Clamp01(progress - dodgeStep);
		if(onDodgeFailed != null){ onDodgeFailed(progress); }
		if(++failures >= failuresToFail)
		{
			finished = true;
			ChaseFailureMessage.CreateMessage(timesFailed + 1);
			Invoke("Restart", restartDelay);
			if(onChaseFailed != null){ onChaseFailed(); }
		}
	}

	void Restart()
	{
		LevelLoadManager.LoadLevel(SceneManager.GetActiveScene().name, false);
	}
}
