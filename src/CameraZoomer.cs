using UnityEngine;

/// <summary>
/// Eases the camera's orthographic size to a zoom factor of the size it started the scene with:
/// zoom 1 is the native size, 2 shows half as much.
/// </summary>
public class CameraZoomer : MonoBehaviour
{
	public Camera zoomCam;
	public float nativeOrthoSize = 3.6f;

	// Set by whoever starts a zoom; cleared when the zoom arrives.
	public bool isZooming;

	float startSize;
	float targetSize;
	float duration;
	float elapsed;

	void Awake()
	{
		if (zoomCam == null)
		{
			zoomCam = GetComponent<Camera>();
		}
		if (zoomCam != null)
		{
			nativeOrthoSize = zoomCam.orthographicSize;
		}
		targetSize = nativeOrthoSize;
	}

	public void SetTargetPoint(float zoom, float time)
	{
		startSize = zoomCam.orthographicSize;
		targetSize = nativeOrthoSize / Mathf.Max(zoom, 0.01f);
		duration = time;
		elapsed = 0f;
		isZooming = true;
		if (time <= 0f)
		{
			Finish();
		}
	}

	void Update()
	{
		if (!isZooming || zoomCam == null)
		{
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed >= duration)
		{
			Finish();
			return;
		}
		zoomCam.orthographicSize = Mathf.Lerp(startSize, targetSize, Mathf.SmoothStep(0f, 1f, elapsed / duration));
	}

	void Finish()
	{
		zoomCam.orthographicSize = targetSize;
		isZooming = false;
	}
}
