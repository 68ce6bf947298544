// Stand-in for NGUI's UIDragDropItem (no NGUI here): follows NGUI drag messages (OnPress/OnDragStart/OnDrag/OnDragEnd) and tells subclasses through its virtuals.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	protected Transform mTrans;
	protected bool mDragging;
	Vector3 mGrabOffset;

	protected virtual void Start() { mTrans = transform; }

	protected void OnPress(bool pressed)
	{
		if (pressed) mGrabOffset = transform.position - UICamera.lastWorldPosition;
	}

	protected void OnDragStart()
	{
		if (!enabled || mDragging) return;
		mDragging = true;
		OnDragDropStart();
	}

	protected void OnDrag(Vector2 delta)
	{
		if (mDragging) OnDragDropMove(UICamera.lastWorldPosition + mGrabOffset);
	}

	/// <summary>Released over UICamera.hoveredObject (null when nothing is under the touch).</summary>
	protected void OnDragEnd()
	{
		if (!mDragging) return;
		mDragging = false;
		OnDragDropRelease(UICamera.hoveredObject);
	}

	protected virtual void OnDragDropStart() { }

	/// <summary>Keeps the item where it was grabbed, under the touch.</summary>
	protected virtual void OnDragDropMove(Vector3 worldPosition)
	{
		transform.position = worldPosition;
	}

	protected virtual void OnDragDropRelease(GameObject surface) { }
}
