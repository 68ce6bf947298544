using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Moves the character toward its target at walk or run speed each frame, turning its heading to
/// the direction of travel. Speed shrinks with the perspective scale, and vertical speed by the
/// current scale zone's modifier.
/// </summary>
public class CharacterMover : MonoBehaviour
{
	public float walkSpeed = 2f;
	public float runSpeed = 4f;

	// Closer than this the character is already there.
	private const float sameLocationThreshold = 0.1f;

	public bool isMoving { get; private set; }

	private List<Vector2> waypoints = new List<Vector2>();
	private float speed;
	private Action onArrived;

	private CharacterHeading characterHeading;
	private CharacterPerspectiveHandler perspectiveHandler;

	void Awake()
	{
		characterHeading = GetComponent<CharacterHeading>();
		perspectiveHandler = GetComponent<CharacterPerspectiveHandler>();
	}

	/// <summary>
	/// Whether the destination is far enough away to walk to.
	/// </summary>
	public bool WarrantsMove(Vector2 destination)
	{
		return (destination - transform.GetPosition2D()).magnitude >= sameLocationThreshold;
	}

	/// <summary>
	/// Replaces any current move; onArrived runs when the point is reached, not when the move is
	/// stopped or replaced.
	/// </summary>
	public void MoveToPoint(Vector2 destination, Action onArrived, bool running)
	{
		StartMove(new Vector2[] { destination }, running ? runSpeed : walkSpeed, onArrived);
	}

	/// <summary>
	/// Walks through the points in order, in straight lines.
	/// </summary>
	public void FollowHardcodedPath(Vector2[] path, Action onArrived)
	{
		StartMove(path, walkSpeed, onArrived);
	}

	public void StopMovement()
	{
		isMoving = false;
		waypoints.Clear();
		onArrived = null;
	}

	/// <summary>
	/// Stops and puts the character at the point; a hidden character comes back there.
	/// </summary>
	public void Teleport(Vector2 position)
	{
		StopMovement();
		Character character = GetComponent<Character>();
		if (character != null && (!character.visible || !character.RuntimeVisible))
		{
			character.lastActivePosition = new Vector3(position.x, position.y, character.lastActivePosition.z);
		}
		transform.SetPosition2D(position);
	}

	private void StartMove(Vector2[] path, float moveSpeed, Action arrived)
	{
		waypoints.Clear();
		waypoints.AddRange(path);
		speed = moveSpeed;
		onArrived = arrived;
		isMoving = waypoints.Count > 0;
		if (!isMoving)
		{
			Arrive();
		}
	}

	void Update()
	{
		if (!isMoving)
		{
			return;
		}

		Vector2 position = transform.GetPosition2D();
		Vector2 toTarget = waypoints[0] - position;
		float distance = toTarget.magnitude;
		if (distance > 0f)
		{
			FaceDirection(toTarget);

			float scale = perspectiveHandler != null ? perspectiveHandler.currentScale : 1f;
			Vector2 step = toTarget / distance * speed * scale * Time.deltaTime;
			if (perspectiveHandler != null && perspectiveHandler.currentScaleZone != null)
			{
				step.y *= perspectiveHandler.currentScaleZone.verticalSpeedModifier;
			}
			if (step.magnitude < distance)
			{
				transform.SetPosition2D(position + step);
				return;
			}
		}

		transform.SetPosition2D(waypoints[0]);
		waypoints.RemoveAt(0);
		if (waypoints.Count == 0)
		{
			isMoving = false;
			Arrive();
		}
	}

	private void Arrive()
	{
		Action arrived = onArrived;
		onArrived = null;
		if (arrived != null)
		{
			arrived();
		}
	}

	/// <summary>
	/// Picks the nearest of the eight headings, clockwise from north (0) as CharacterHeading counts.
	/// </summary>
	private void FaceDirection(Vector2 direction)
	{
		if (characterHeading == null)
		{
			return;
		}
		float angle = Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg;
		int heading = (Mathf.RoundToInt(angle / 45f) + 8) % 8;
		characterHeading.SetHeading(heading);
	}
}
