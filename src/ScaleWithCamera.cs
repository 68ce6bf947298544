/*
 * Scales its object to follow the main camera's zoom, using a CameraZoomer on the object tagged
 * MainCamera. The scale is recomputed only in frames where the zoom camera's orthographic size
 * differs from the last size applied.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleWithCamera : MonoBehaviour
{
	CameraZoomer zoomer;

	public float scaleDownPercent;
	public float scaleUpPercent = 1f;
	/// <summary>
	/// This starts at 0, so the first frame with a nonzero camera size applies a scale.
	/// </summary>
	float previousOrthoSize;
	float nativeOrthoSize = 3.6f;

	// Use this for initialization
	void Start()
	{
		zoomer = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraZoomer>();
		if (zoomer != null)
		{
			nativeOrthoSize = zoomer.nativeOrthoSize;
		}
	}

	// Update is called once per frame
	private void Update()
	{
		if (zoomer != null && zoomer.zoomCam != null && zoomer.zoomCam.orthographicSize != previousOrthoSize)
		{
			UpdateScale();
		}
	}

	void UpdateScale(bool forceUpdate = false)
	{
		// Zooming out, scale = 1 + (size − native) / native × scaleUpPercent; with native 3.6,
		// size 7.2 and scaleUpPercent 1 this gives 2. Zooming in, scale = 1 − (native − size) /
		// native × scaleDownPercent; with size 1.8 and 0.5 this gives 0.75, and with
		// scaleDownPercent at 0 the scale stays 1.
		float scalePercent = zoomer.zoomCam.orthographicSize / nativeOrthoSize;

		if (!Mathf.Approximately(scalePercent, 1f))
		{
			if (scalePercent > 1f)
			{
				float percentBetween = (zoomer.zoomCam.orthographicSize - nativeOrthoSize) / nativeOrthoSize;
				percentBetween *= scaleUpPercent;
				scalePercent = 1f + (percentBetween);
			}
			else if (scalePercent < 1f)
			{
				float percentBetween = (nativeOrthoSize - zoomer.zoomCam.orthographicSize) / nativeOrthoSize;
				percentBetween *= scaleDownPercent;
				scalePercent = 1f - percentBetween;
			}
		}

		transform.localScale = new Vector3(scalePercent, scalePercent, scalePercent);
		previousOrthoSize = zoomer.zoomCam.orthographicSize;
	}
}
