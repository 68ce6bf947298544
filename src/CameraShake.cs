using UnityEngine;

/// <summary>
/// Shakes the main camera: each frame it is offset in a random direction by the curve's value at
/// that time, until the curve's last key; the offset is taken back every frame and at the end.
/// </summary>
public class CameraShake : MonoBehaviour
{
	AnimationCurve curve;
	float time;
	Vector3 offset;

	/// <summary>
	/// A new shake replaces one still running.
	/// </summary>
	public static void Shake(AnimationCurve shakeCurve)
	{
		Camera camera = Camera.main;
		if (camera == null || shakeCurve == null)
		{
			return;
		}
		CameraShake shake = camera.GetComponent<CameraShake>();
		if (shake == null)
		{
			shake = camera.gameObject.AddComponent<CameraShake>();
		}
		shake.curve = shakeCurve;
		shake.time = 0f;
	}

	void LateUpdate()
	{
		if (curve == null)
		{
			return;
		}
		transform.position -= offset;
		time += Time.deltaTime;
		if (time >= curve.lastTime())
		{
			offset = Vector3.zero;
			curve = null;
			return;
		}
		float angle = Random.Range(0f, 2f * Mathf.PI);
		offset = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * curve.Evaluate(time);
		transform.position += offset;
	}
}
