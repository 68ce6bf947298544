/*
 * A trigger zone that registers itself on the CharacterPerspectiveHandler found on the parent of
 * an entering foot or animal collider, and clears that registration on exit. GetScale then turns a
 * y coordinate into a scale between farScale and nearScale.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class CharacterScaleZone : MonoBehaviour 
{
	[Range(0.0f, 1.2f)] public float farScale = 1.0f;
	[Range(0.0f, 1.2f)] public float nearScale = 1.0f;

	[Range(0.0f, 1.0f)]
	public float verticalSpeedModifier = 1.0f;

	private string[] tagsToCheckAgainst = new string[]{ "FootCollider", "AnimalCollider" }; 

	public Vector2 farPoint;
	public Vector2 nearPoint;

	private float distance;

	void Reset()
	{
		gameObject.layer = 14;
		GetComponent<Collider>().isTrigger = true;
	}

	void Start () 
	{
		distance = farPoint.y - nearPoint.y;
	}

	public void OnTriggerEnter(Collider col)
	{
		foreach(string tag in tagsToCheckAgainst)
		{
			if(col.CompareTag(tag))
			{
				CharacterPerspectiveHandler pHandler = col.transform.parent.GetComponent<CharacterPerspectiveHandler>();
				if(pHandler != null)
				{
					pHandler.currentScaleZone = this;
				}
			}
		}


	}

	public void OnTriggerExit(Collider col)
	{
		foreach(string tag in tagsToCheckAgainst)
		{
			if(col.CompareTag(tag))
			{
				CharacterPerspectiveHandler pHandler = col.transform.parent.GetComponent<CharacterPerspectiveHandler>();
				if(pHandler != null && pHandler.currentScaleZone == this)
				{
					pHandler.currentScaleZone = null;
				}

				// Stops after the first matching tag, so the handler is cleared only once per
				// exit.
				return;
			}
		}
	}

	public float GetScale(float yCoordinate)
	{

		//Debug
		if(Application.isEditor)
		{ 
			// In the editor the span is recomputed on every call, so moving the points takes
			// effect while playing.
			distance = farPoint.y - nearPoint.y;
		}

		// Example: farPoint.y 5 and nearPoint.y -5 give a span of 10, so y 0 yields (5 - 0) / 10 =
		// 0.5, halfway between the scales; a y above farPoint.y clamps to 0 and returns farScale.
		float relativeDistance = farPoint.y - yCoordinate;
		relativeDistance /= distance;

		relativeDistance = Mathf.Clamp01(relativeDistance);

		return Mathf.Lerp(farScale, nearScale, relativeDistance);
	} 
}
