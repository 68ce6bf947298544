/*
 * Tracks how far the player has pulled away in the chase. A pickup is a successful dodge and
 * raises progress by dodgeStep; a bad hit fails a dodge and lowers it. Progress reaching 1 wins
 * the chase; failuresToFail failed dodges lose it, count the retry in a ChaseFailureMessage and
 * reload the scene after restartDelay, unless the manager has been removed by then.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class ChaseProgressManager : MonoBehaviour
{
	public static ChaseProgressManager instance { get; private set; }

	public float progress = 0.5f;
	public float dodgeStep = 0.1f;
	public int failuresToFail = 3;
	public float restartDelay = 3.0f;

	public event Action<float> onDodgeFailed;
	public event Action<float> onDodgeSuccesful;
	public event Action onChaseFailed;
	public event Action onChaseSuccesful;

	public int timesFailed { get; private set; }
	private int failures;
	private bool finished;

	void Awake()
	{
		instance = this;
		ChaseFailureMessage message = ChaseFailureMessage.GetMessage();
		timesFailed = message != null ? message.timesFailed : 0;
	}

	void Start()
	{
		foreach(ChaseObstacleCollision collision in FindObjectsOfType<ChaseObstacleCollision>())
		{
			collision.OnHitBadCollider += DodgeFailed;
		}
		if(ChasePickup.instance != null)
		{
			ChasePickup.instance.onHitPickup += DodgeSuccesful;
		}
	}

	void DodgeSuccesful()
	{
		if(finished){ return; }
		progress = Mathf.Clamp01(progress + dodgeStep);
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
