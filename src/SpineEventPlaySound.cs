/*
 * Plays sound sources set in the inspector when Spine animation events with matching names fire.
 * Each SpineEvent pairs an event name with a SoundSource. An entry without a source takes this
 * object's own SoundSource when an event arrives.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using System;

public class SpineEventPlaySound : MonoBehaviour 
{
    /// <summary>
    /// Assigned in the inspector, not looked up.
    /// </summary>
    public SkeletonAnimation skelAnim;
    public SpineEvent[] SoundEvents;

    void Start()
    {
        skelAnim.OnAnimationRebuild += OnSkelRebuild;

        if (skelAnim.state != null)
        {
            skelAnim.state.Event += OnEvent;
        }
    }
    
    public void OnEvent(AnimationState state, int trackIndex, Spine.Event e)
    {
        foreach (SpineEvent soundEvent in SoundEvents)
        {
            if (soundEvent.soundSource == null)
            {
                // The lookup repeats on each event until it finds a source; after that the source
                // stays in the entry. Several entries may match one event, and each of them plays.
                soundEvent.soundSource = transform.GetComponent<SoundSource>();
            }
            
            // Match targeted event with compiled event
            if (e.Data.name == soundEvent.eventName && soundEvent.soundSource != null)
            {
                soundEvent.soundSource.Stop();
                soundEvent.soundSource.PlaySound();
            }
        }
    }

    private void OnSkelRebuild(SkeletonRenderer skeletonRenderer)
    {
        skelAnim.state.Event += OnEvent;
    }

    [Serializable]
    public class SpineEvent
	{
		public string eventName;
		public SoundSource soundSource;
	}
}
