using UnityEngine;

/// <summary>
/// What TouchManager sends with a tap: where it landed on screen and in the world.
/// </summary>
public class OnTapData
{
	public Vector2 screenPosition;
	public Vector2 worldPosition;

	public OnTapData(Vector2 screenPosition, Vector2 worldPosition)
	{
		this.screenPosition = screenPosition;
		this.worldPosition = worldPosition;
	}
}
