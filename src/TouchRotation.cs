using UnityEngine;

/// <summary>
/// Tracks the angle of the line between the first two touches. amount is the total turn since the
/// second finger came down, change the turn since the last call, both in degrees.
/// </summary>
public class TouchRotation
{
	private float lastAngle;
	private float totalAngle;
	private bool tracking;

	public void GetRotation(ref float amount, ref float change)
	{
		if (Input.touchCount < 2)
		{
			tracking = false;
			return;
		}

		Vector2 line = Input.GetTouch(1).position - Input.GetTouch(0).position;
		float angle = Mathf.Atan2(line.y, line.x) * Mathf.Rad2Deg;
		if (!tracking)
		{
			tracking = true;
			lastAngle = angle;
			totalAngle = 0f;
		}

		change = Mathf.DeltaAngle(lastAngle, angle);
		totalAngle += change;
		lastAngle = angle;
		amount = totalAngle;
	}
}
