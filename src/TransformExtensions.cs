using UnityEngine;

/// <summary>
/// 2D position helpers that leave the transform's z alone.
/// </summary>
public static class TransformExtensions
{
	public static Vector2 GetPosition2D(this Transform transform)
	{
		Vector3 position = transform.position;
		return new Vector2(position.x, position.y);
	}

	public static void SetPosition2D(this Transform transform, Vector2 position)
	{
		transform.position = new Vector3(position.x, position.y, transform.position.z);
	}
}
