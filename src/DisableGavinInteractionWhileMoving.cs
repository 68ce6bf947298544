/*
 * Every frame, makes the Gavin interaction unclickable while the managed interactive character is
 * named "Gavin" or the mover is moving, and clickable otherwise.
 */
using UnityEngine;

public class DisableGavinInteractionWhileMoving : MonoBehaviour 
{
	[HideInInspector]public CharacterManager charManager;
	public CharacterMover mover;
	public SelectGavinInteraction gavinInteraction;
	
	void Start () 
	{
		// The manager is found by object name once, at Start.
		charManager = GameObject.Find("CharacterManager").GetComponent<CharacterManager>();
	}
	
	void Update () 
	{
		if(charManager.interactiveCharacterName == "Gavin" ||
			mover.isMoving)
		{
			gavinInteraction.SetClickable(false);
			gavinInteraction.CheckClickable();
		}
 		
		if(charManager.interactiveCharacterName != "Gavin" && !mover.isMoving)
		{
			gavinInteraction.SetClickable(true);	
			gavinInteraction.CheckClickable();
		}
	}
}
