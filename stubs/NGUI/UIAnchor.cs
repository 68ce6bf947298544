// Stand-in for NGUI's UIAnchor (no NGUI here): places its object at a side of the UI camera's view plus relativeOffset (fractions of the view).
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;
	public bool runOnlyOnce = true;

	void Start() { Apply(); }

	void Update()
	{
		Apply();
		if (runOnlyOnce) enabled = false;
	}

	void Apply()
	{
		Camera cam = uiCamera != null ? uiCamera : UICamera.FindCameraFor(gameObject);
		if (cam == null) return;
		float vx = 0.5f, vy = 0.5f;
		if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft) vx = 0f;
		if (side == Side.BottomRight || side == Side.Right || side == Side.TopRight) vx = 1f;
		if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight) vy = 0f;
		if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight) vy = 1f;
		Vector3 world = cam.ViewportToWorldPoint(new Vector3(vx + relativeOffset.x, vy + relativeOffset.y, 0f));
		transform.position = new Vector3(world.x, world.y, transform.position.z);
	}
}
