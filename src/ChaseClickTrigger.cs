/*
 * A side of the screen: a click on it (NGUI OnClick), or a press of the mouse or a touch inside its
 * collider, moves the mover one lane toward laneIndex.
 */
using UnityEngine;

public class ChaseClickTrigger : MonoBehaviour 
{
	public ChaseSequence.ChaseCharacterMover mover;
	public int laneIndex;

	void Update()
	{
		if(Input.GetMouseButtonDown(0) && GetComponent<Collider2D>().OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)))
		{
			OnClick();
		}
	}

	void OnClick()
	{
		mover.SetTargetLane(laneIndex);
	}

}
