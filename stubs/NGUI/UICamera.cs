// Stand-in for NGUI's UICamera (no NGUI here): marks the camera that draws the UI and simulates the host's clicks and drags as NGUI messages.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>Object under the simulated touch (the drop surface when a drag ends).</summary>
	public static GameObject hoveredObject;
	/// <summary>World point of the simulated touch.</summary>
	public static Vector3 lastWorldPosition;
	/// <summary>The camera of the current simulated event.</summary>
	public static Camera currentCamera;

	/// <summary>Frames a simulated drag takes to reach its target; it then rests there 2 more frames before release.</summary>
	public static int dragSteps = 8;

	/// <summary>The camera of a UICamera in go's own root hierarchy, else of any UICamera, else Camera.main.</summary>
	public static Camera FindCameraFor(GameObject go)
	{
		UICamera[] all = Object.FindObjectsOfType<UICamera>();
		Transform root = go != null ? go.transform.root : null;
		foreach (UICamera uc in all)
			if (uc.transform.root == root && uc.GetComponent<Camera>() != null) return uc.GetComponent<Camera>();
		foreach (UICamera uc in all)
			if (uc.GetComponent<Camera>() != null) return uc.GetComponent<Camera>();
		return Camera.main;
	}

	/// <summary>A press and release on go: OnPress(true), OnPress(false), OnClick (UIButton runs its onClick from OnClick).
	/// Returns false, sending nothing, when go is inactive, its colliders are all off or a UIButton on it is disabled.</summary>
	public static bool SimulateClick(GameObject go)
	{
		if (!CanTouch(go)) return false;
		currentCamera = FindCameraFor(go);
		lastWorldPosition = go.transform.position;
		hoveredObject = go;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>A drag of go from its position to worldTarget over dragSteps frames (Host.Step runs them): OnPress(true), OnDragStart,
	/// OnDrag(screen delta) each frame, OnDragEnd with hoveredObject = the object under the target, OnDrop(go) to that object, OnPress(false).</summary>
	public static bool SimulateDrag(GameObject go, Vector3 worldTarget)
	{
		if (!CanTouch(go)) return false;
		Camera cam = FindCameraFor(go);
		currentCamera = cam;
		Vector3 start = go.transform.position;
		lastWorldPosition = start;
		hoveredObject = go;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
		int steps = Mathf.Max(1, dragSteps);
		for (int i = 1; i <= steps; ++i)
		{
			if (go == null) return true;
			Vector3 previous = lastWorldPosition;
			lastWorldPosition = Vector3.Lerp(start, worldTarget, (float)i / steps);
			Vector3 delta = lastWorldPosition - previous;
			if (cam != null) delta = cam.WorldToScreenPoint(lastWorldPosition) - cam.WorldToScreenPoint(previous);
			currentCamera = cam;
			go.SendMessage("OnDrag", new Vector2(delta.x, delta.y), SendMessageOptions.DontRequireReceiver);
			UnityEngine.Host.Step();
		}
		UnityEngine.Host.Step();
		UnityEngine.Host.Step();
		if (go == null) return true;
		GameObject surface = ObjectAt(worldTarget, go);
		hoveredObject = surface;
		lastWorldPosition = worldTarget;
		currentCamera = cam;
		go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
		if (surface != null) surface.SendMessage("OnDrop", go, SendMessageOptions.DontRequireReceiver);
		if (go != null) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	static bool CanTouch(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		foreach (UIButton b in go.GetComponents<UIButton>())
			if (!b.isEnabled) return false;
		Collider[] cols = go.GetComponents<Collider>();
		Collider2D[] cols2 = go.GetComponents<Collider2D>();
		if (cols.Length + cols2.Length == 0) return true;
		foreach (Collider c in cols) if (c.enabled) return true;
		foreach (Collider2D c in cols2) if (c.enabled) return true;
		return false;
	}

	/// <summary>The nearest (smallest z) enabled collider whose bounds hold point in x and y, outside the dragged object's hierarchy.</summary>
	static GameObject ObjectAt(Vector3 point, GameObject dragged)
	{
		GameObject best = null;
		float bestZ = float.MaxValue;
		List<KeyValuePair<GameObject, Bounds>> hits = new List<KeyValuePair<GameObject, Bounds>>();
		foreach (Collider c in Object.FindObjectsOfType<Collider>())
			if (c.enabled) hits.Add(new KeyValuePair<GameObject, Bounds>(c.gameObject, c.bounds));
		foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			if (c.enabled) hits.Add(new KeyValuePair<GameObject, Bounds>(c.gameObject, c.bounds));
		foreach (KeyValuePair<GameObject, Bounds> hit in hits)
		{
			GameObject g = hit.Key;
			Bounds b = hit.Value;
			if (!g.activeInHierarchy || g.transform.IsChildOf(dragged.transform)) continue;
			if (point.x < b.min.x || point.x > b.max.x || point.y < b.min.y || point.y > b.max.y) continue;
			if (b.center.z < bestZ)
			{
				bestZ = b.center.z;
				best = g;
			}
		}
		return best;
	}
}
