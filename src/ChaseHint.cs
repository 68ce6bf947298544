/*
 * On wake, shows the touch hint, hides the mouse hint and moves the object to centerHeight.
 */
using UnityEngine;

public class ChaseHint : MonoBehaviour 
{
	public GameObject touchHint;
	public GameObject mouseHint;

	public float centerHeight = -2.429413f;

	void Awake()
	{
		mouseHint.SetActive(false);
		touchHint.SetActive(true);

		Vector3 pos = transform.position;
		pos.y = centerHeight;

		transform.position = pos;
	}
}
