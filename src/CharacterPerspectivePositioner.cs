/*
 * Each frame copies the object's y position into z, so its depth follows its height on screen.
 */
using UnityEngine;

public class CharacterPerspectivePositioner : MonoBehaviour 
{
	private Transform cachedTransform;
	
	void Start () {
		cachedTransform = transform;
	}
	
	void Update () {
		Vector3 pos = cachedTransform.position; 
		pos.z = pos.y; 
		cachedTransform.position = pos;
	}
}
