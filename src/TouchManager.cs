using UnityEngine;

/// <summary>
/// The game's touch and click input. A press of the mouse button or a touch that is released
/// becomes a tap at the release point: the topmost Interaction under it gets OnTouchEnd, otherwise
/// the TouchWall does. Taps are dropped while input is disabled.
/// </summary>
public class TouchManager : MonoBehaviour
{
	public static TouchManager instance { get; private set; }

	// Switched by story events; the token counter is for anything that pauses input for a while.
	public bool inputEnabled = true;
	public TokenCounter disabledTokenCounter = new TokenCounter();

	/// <summary>
	/// The object the previous tap went to, so a receiver can tell a repeated tap on itself.
	/// </summary>
	public Transform lastPickedObject { get; private set; }

	public bool InputDisabled
	{
		get { return !inputEnabled || !disabledTokenCounter.Empty; }
	}

	bool pressed;
	// A press that began while input was disabled does not tap when released.
	bool pressValid;
	Vector3 pressScreenPosition;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		// A touch in its Ended frame is a release, so a tap right after another is not merged into it.
		bool down = (Input.touchCount > 0 && Input.GetTouch(0).phase != TouchPhase.Ended && Input.GetTouch(0).phase != TouchPhase.Canceled) || Input.GetMouseButton(0);
		if (down)
		{
			if (!pressed)
			{
				pressValid = !InputDisabled;
			}
			pressScreenPosition = Input.touchCount > 0 ? (Vector3)Input.GetTouch(0).position : Input.mousePosition;
		}
		else if (pressed && pressValid && !InputDisabled)
		{
			Tap(pressScreenPosition);
		}
		pressed = down;
	}

	void Tap(Vector3 screenPosition)
	{
		Camera camera = Camera.main;
		if (camera == null)
		{
			return;
		}
		Vector3 world = camera.ScreenToWorldPoint(screenPosition);
		Vector2 worldPosition = new Vector2(world.x, world.y);

		Component target = Pick(worldPosition);
		if (target == null)
		{
			return;
		}
		target.gameObject.SendMessage("OnTouchEnd", new OnTapData(screenPosition, worldPosition), SendMessageOptions.DontRequireReceiver);
		lastPickedObject = target.transform;
	}

	/// <summary>
	/// The enabled Interaction nearest the camera (lowest z) under the point, else the TouchWall hit
	/// there, else the scene's TouchWall.
	/// </summary>
	Component Pick(Vector2 worldPosition)
	{
		Interaction interaction = null;
		TouchWall wall = null;
		foreach (RaycastHit2D hit in Physics2D.RaycastAll(worldPosition, Vector2.zero))
		{
			Interaction hitInteraction = hit.collider.GetComponent<Interaction>();
			if (hitInteraction != null && hitInteraction.enabled)
			{
				if (interaction == null || hitInteraction.transform.position.z < interaction.transform.position.z)
				{
					interaction = hitInteraction;
				}
			}
			else if (wall == null)
			{
				wall = hit.collider.GetComponent<TouchWall>();
			}
		}
		if (interaction != null)
		{
			return interaction;
		}
		return wall != null ? wall : FindObjectOfType<TouchWall>();
	}
}
