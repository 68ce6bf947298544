/*
 * Slides the object along x toward a target computed from dodge progress, blending from
 * failedPoint.x to successPoint.x. On chase failure the target is fixed at chaseFailedPoint.x.
 * Dodge events are ignored after failure or while the component is disabled.
 */
using UnityEngine;

public class ChaseDodgeHandler : MonoBehaviour 
{
	public Vector3 failedPoint;
	public Vector3 successPoint;

	public Vector3 chaseFailedPoint;

	public float adjustTime = 0.5f;

	private float targetX;

	private float velocity;

	private bool escaped;

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(failedPoint, 0.1f);

		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(successPoint, 0.1f);


		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(chaseFailedPoint, 0.1f);


		Gizmos.DrawWireCube(new Vector3(targetX, failedPoint.y, failedPoint.z), Vector3.one);
	}

	void Start()
	{
		ChaseProgressManager.instance.onDodgeFailed += OnDodgeFailed;
		ChaseProgressManager.instance.onDodgeSuccesful += OnDodgeSuccesful;

		ChaseProgressManager.instance.onChaseFailed += OnChaseFailed;

		//set x position on startup so it does not interpolate from 0,0,0
		targetX = Mathf.Lerp(failedPoint.x, successPoint.x, ChaseProgressManager.instance.progress);
	}

	void Update()
	{
		Vector3 newPos = transform.position;

		// SmoothDamp reaches the target in roughly adjustTime seconds and keeps its current speed
		// in velocity between frames.
		newPos.x = Mathf.SmoothDamp(newPos.x, targetX, ref velocity, adjustTime);
		
		transform.position = newPos;
	}

	void OnChaseFailed()
	{
		escaped = true;

		targetX = chaseFailedPoint.x;
	}

	void OnDodgeSuccesful(float progress)
	{
		if(escaped || !enabled){ return; }

		// Example: failedPoint.x -4, successPoint.x 2 and progress 0.5 give -1; Mathf.Lerp clamps
		// progress to the range 0 to 1.
		targetX = Mathf.Lerp(failedPoint.x, successPoint.x, progress);
	}

	void OnDodgeFailed(float progress)
	{
		if(escaped || !enabled){ return; }

		targetX = Mathf.Lerp(failedPoint.x, successPoint.x, progress);
	}
}
