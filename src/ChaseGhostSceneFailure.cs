/*
 * On the first chase failure, removes the progress manager, collects the chase movers named by the
 * two tag lists and runs a tween that lowers the chase speed along speedDecrease. From then on,
 * each frame the speed-up movers drift right and the slow-down movers drift left, by the amount of
 * speed taken away.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChaseGhostSceneFailure : MonoBehaviour 
{
	public AnimationCurve speedDecrease;
	private bool hasBeenHit = false;
	private float horizontalSpeed;
	private float baseSpeed = 5f;

	public string[] tagsOfmoversToSpeedUp;
	public string[] tagsOfmoversSpeedSlowDown;
	private List<ChaseSequence.ChaseCharacterMover> moversToSpeedUp = new List<ChaseSequence.ChaseCharacterMover>();
	private List<ChaseSequence.ChaseCharacterMover> moversToSlowDown = new List<ChaseSequence.ChaseCharacterMover>();

	void Update()
	{
		if(hasBeenHit){
			foreach(ChaseSequence.ChaseCharacterMover mover in moversToSpeedUp){

				mover.transform.Translate(Vector3.right * horizontalSpeed * baseSpeed * Time.deltaTime);
			}
			foreach(ChaseSequence.ChaseCharacterMover mover in moversToSlowDown){
				
				mover.transform.Translate(-Vector3.right * horizontalSpeed * baseSpeed * Time.deltaTime);
			}	
		}
		
	}

	void Start()
	{
		ChaseProgressManager.instance.onChaseFailed += OnChaseFailed;
	}

	void OnChaseFailed()
	{
		if(!hasBeenHit)
		{
			Destroy(ChaseProgressManager.instance);
			StartCoroutine(SlowDownChase());

			foreach(string tag in tagsOfmoversToSpeedUp)
			{
				GameObject moverObject = GameObject.FindGameObjectWithTag(tag);
				print(moverObject.name);
				// FindGameObjectWithTag returns one active object per tag, and that object needs a
				// ChaseCharacterMover.
				moversToSpeedUp.Add(GameObject.FindGameObjectWithTag(tag).GetComponent<ChaseSequence.ChaseCharacterMover>());
			}

			foreach(string tag in tagsOfmoversSpeedSlowDown)
			{
				moversToSlowDown.Add(GameObject.FindGameObjectWithTag(tag).GetComponent<ChaseSequence.ChaseCharacterMover>());	
			}

			hasBeenHit = true;
		}
	}


	IEnumerator SlowDownChase()
	{
			// The starting speed is read once, so every tween step scales the same value.
			float speed = ChaseSpeedController.instance.speed; 
			print ("start Speed : " + speed);

			yield return StartCoroutine(pTween.To(speedDecrease.lastTime(), 0, speedDecrease.lastTime(), (t)=>{ 
				// Example: a starting speed of 8 and a curve value of 0.25 give a chase speed of 2
				// and a horizontalSpeed of 6, so the movers drift 30 units per second with
				// baseSpeed 5.
				ChaseSpeedController.instance.speed = speed * speedDecrease.Evaluate(t);
				horizontalSpeed = speed * (1 - speedDecrease.Evaluate(t));
			}));
	}
}
