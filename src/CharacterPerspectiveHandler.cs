using UnityEngine;

/// <summary>
/// Scales the character by its height in the scene, using the CharacterScaleZone its feet are in,
/// so it shrinks as it walks away. Outside every zone it keeps its last scale.
/// </summary>
public class CharacterPerspectiveHandler : MonoBehaviour
{
	// Set and cleared by CharacterScaleZone triggers.
	[HideInInspector]
	public CharacterScaleZone currentScaleZone;

	// The zone's factor last applied to the starting scale; CharacterMover slows by it.
	public float currentScale { get; private set; }

	private Vector3 baseScale;

	void Awake()
	{
		baseScale = transform.localScale;
		currentScale = 1f;
	}

	void LateUpdate()
	{
		if (currentScaleZone == null)
		{
			return;
		}
		currentScale = currentScaleZone.GetScale(transform.position.y);
		transform.localScale = baseScale * currentScale;
	}
}
