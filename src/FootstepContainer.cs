/*
 * Plays footsteps from its own copy of a sound source, which is moved to the sibling foot
 * collider's position before each play.
 */
using UnityEngine;

public class FootstepContainer : MonoBehaviour {

	public SoundSource footstepSource;

	private Transform footTransform;

	SoundSource source;

	private void Awake()
	{
		footTransform = transform.parent.Find("FootCollider");
		source = Instantiate(footstepSource);
	}

	public void PlayFootstep() {
		source.transform.position = footTransform.position;
		source.PlaySound();
	}
}
