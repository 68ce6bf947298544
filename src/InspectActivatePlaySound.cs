/*
 * Plays the assigned sound source whenever the inspect-activated message arrives.
 */
using UnityEngine;

public class InspectActivatePlaySound : MonoBehaviour
{
	public SoundSource source;

	public void OnInspectActivated()
	{
		source.PlaySound();
	}
}
