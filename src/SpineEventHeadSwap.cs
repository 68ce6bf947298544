/*
 * Switches a character between its Spine-drawn head and its Unity head when Spine animation events
 * arrive. "SpineHead" shows the Spine head and "UnityHead" hides it, and usingUnityHead records
 * which one is in use. The handler is attached at Start and again on each skeleton rebuild.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class SpineEventHeadSwap : MonoBehaviour 
{
	private SkeletonAnimation skelAnim;
	[HideInInspector]	public FrontBackHead frontBackHead;
	
	private string SwapHead = "swaphead";
	
	public bool usingUnityHead = true;
	
	private string UnityHead = "UnityHead";
	
	private string SpineHead = "SpineHead";
	
	void Start () 
	{
		// Both components are looked up among children at Start, before any event handling.
		frontBackHead = GetComponentInChildren<FrontBackHead>();
		skelAnim = GetComponentInChildren<SkeletonAnimation>();
		skelAnim.OnAnimationRebuild += OnSkelRebuild;
		
        if (skelAnim.state != null)
		{		
			skelAnim.state.Event += OnEvent;
		}
	}
	
	public void OnEvent (AnimationState state, int trackIndex, Spine.Event e) 
	{
        if (e.Data.name == SpineHead)
		{
			frontBackHead.showSpineHead(state.ToString() + " " + name);
			// Both event names are checked separately, so an event can only match the one it is
			// named for.
			usingUnityHead = false;
		}
		
		if (e.Data.name == UnityHead)
		{
			frontBackHead.hideSpineHead(state.ToString() + " " + name);
			usingUnityHead = true;
		}
	}
	
    private void OnSkelRebuild(SkeletonRenderer skeletonRenderer)
    {
        skelAnim.state.Event += OnEvent;
    }
}
