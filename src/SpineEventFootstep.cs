/*
 * Plays the footstep sound whenever the character's Spine animation fires an event named
 * "footstep". The handler is attached at Start if the animation state exists, and again each time
 * the skeleton rebuilds its state.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class SpineEventFootstep : MonoBehaviour 
{
	private SkeletonAnimation skelAnim;
	public SoundSource footstepSource;
	private Transform footTransform;
	SoundSource source;
	
	private string eventname = "footstep";
	
	void Start () 
	{
		// The skeleton is looked up among children at Start, so events are handled only after
		// Start has run.
		skelAnim = GetComponentInChildren<SkeletonAnimation>();
		skelAnim.OnAnimationRebuild += OnSkelRebuild;
		
        if (skelAnim.state != null)
		{		
			skelAnim.state.Event += OnEvent;
		}
	}

	void Awake () 
	{
		footTransform = transform.Find("FootCollider");	
	}
	
	public void OnEvent (AnimationState state, int trackIndex, Spine.Event e) 
	{
        if (e.Data.name == eventname)
		{
			footstepSource.Stop();
            footstepSource.PlaySound();
		}	
	}
	
    private void OnSkelRebuild(SkeletonRenderer skeletonRenderer)
    {
        skelAnim.state.Event += OnEvent;
    }
}
