/*
 * Finds a particle system by GameObject name and turns its emission on or off from the emit flag
 * when the event fires.
 */
using UnityEngine;

public class ConversationTimelineParticleEvent : ConversationTimelineEvent
{
	public string particleSystemName;
	public bool emit;

	public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
	{
		ParticleSystem particleSystem = GameObject.Find(particleSystemName).GetComponent<ParticleSystem>();
		particleSystem.enableEmission = emit;
	}
}
