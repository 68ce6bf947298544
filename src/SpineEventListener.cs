using UnityEngine;
using Spine;
using Spine.Unity;

public class SpineEventListener : MonoBehaviour 
{
	private SkeletonAnimation skelAnim;
	public string eventname;
	
	// Use this for initialization
	void Start () 
	{
		skelAnim = GetComponentInChildren<SkeletonAnimation>();
        // A state built or rebuilt after Start is subscribed when the skeleton reports the rebuild.
        skelAnim.OnAnimationRebuild += OnSkelRebuild;
        if (skelAnim.state != null)
        {
            skelAnim.state.Event += OnEvent;
        }
	}

    private void OnSkelRebuild(SkeletonRenderer skeletonRenderer)
    {
        skelAnim.state.Event += OnEvent;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// A matching event name only writes a log line.
	/// </summary>
	public void OnEvent (AnimationState state, int trackIndex, Spine.Event e) {
        if (e.Data.name == eventname) {
            Debug.Log("Do EVENT");
        }
   	}
}
