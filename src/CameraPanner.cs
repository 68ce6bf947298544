using UnityEngine;

/// <summary>
/// Eases the camera's x and y to a point, keeping its depth. It moves the camera by each frame's
/// step rather than setting the position, so a CameraShake offset on top is kept.
/// </summary>
public class CameraPanner : MonoBehaviour
{
	// Set by whoever starts a pan; cleared when the pan arrives.
	public bool isPanning;

	Vector2 start;
	Vector2 target;
	Vector2 reached;
	float duration;
	float elapsed;

	public void SetTargetPoint(Vector2 point, float time)
	{
		start = transform.GetPosition2D();
		reached = start;
		target = point;
		duration = time;
		elapsed = 0f;
		isPanning = true;
		if (time <= 0f)
		{
			MoveTo(target);
			isPanning = false;
		}
	}

	void Update()
	{
		if (!isPanning)
		{
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed >= duration)
		{
			MoveTo(target);
			isPanning = false;
			return;
		}
		MoveTo(Vector2.Lerp(start, target, Mathf.SmoothStep(0f, 1f, elapsed / duration)));
	}

	void MoveTo(Vector2 point)
	{
		Vector2 step = point - reached;
		transform.position += new Vector3(step.x, step.y, 0f);
		reached = point;
	}
}
