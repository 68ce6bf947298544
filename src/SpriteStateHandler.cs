using UnityEngine;

/// <summary>
/// Shows or hides the sprites of this object and its children by switching their renderers.
/// </summary>
public class SpriteStateHandler : MonoBehaviour
{
	/// <summary>
	/// The renderers are looked up on every call, so it works before this object's Awake has run.
	/// </summary>
	public void SetState(bool state)
	{
		foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
		{
			spriteRenderer.enabled = state;
		}
	}
}
