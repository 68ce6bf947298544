/*
 * Plays the assigned sound source each time the inspected item changes slide.
 */
using UnityEngine;

public class InspectNextSlidePlaySound : MonoBehaviour {
	public SoundSource source;

	public void OnInspectChangeSlide()
	{
		source.PlaySound();
	}
}
