/*
 * Serializable holder for one 2D point a character can walk to.
 */
using UnityEngine;

[System.Serializable]
public class WalkDestination 
{
	public Vector2 destination;
}
