using UnityEngine;

/// <summary>
/// The character's sprite head: shows the front, quarter or back head for the walking direction,
/// mirrors the z order of layered head parts when the body faces left, and gives way to the
/// skeleton's own head between "SpineHead" and "UnityHead" events.
/// </summary>
public class FrontBackHead : MonoBehaviour
{
	public enum HeadState
	{
		front,
		quarter,
		back
	}

	public GameObject frontHead;
	public GameObject quarterHead;
	public GameObject backHead;
	// Drawn instead of the sprite heads while the Spine head is in use.
	public GameObject spineHead;

	public bool usingLayeredHeads;
	// Head parts whose z is negated when the body faces left.
	public Transform[] headLayers = new Transform[0];
	private float[] layerZ;

	// The head's own animator; found on this object when left empty.
	public Animator FBHanimator;

	private HeadState mHeadState;
	private bool showingSpineHead;

	public HeadState headstate
	{
		get
		{
			return mHeadState;
		}
		set
		{
			mHeadState = value;
			ApplyHeads();
		}
	}

	void Awake()
	{
		if (FBHanimator == null)
		{
			FBHanimator = GetComponent<Animator>();
		}
		layerZ = new float[headLayers.Length];
		for (int i = 0; i < headLayers.Length; i++)
		{
			layerZ[i] = headLayers[i].localPosition.z;
		}
		ApplyHeads();
	}

	public void swapHeadZ(bool facingLeft)
	{
		for (int i = 0; i < headLayers.Length; i++)
		{
			Vector3 position = headLayers[i].localPosition;
			position.z = facingLeft ? -layerZ[i] : layerZ[i];
			headLayers[i].localPosition = position;
		}
	}

	// source names who asked, for debugging.
	public void showSpineHead(string source)
	{
		showingSpineHead = true;
		ApplyHeads();
	}

	public void hideSpineHead(string source)
	{
		showingSpineHead = false;
		ApplyHeads();
	}

	private void ApplyHeads()
	{
		SetShown(frontHead, !showingSpineHead && mHeadState == HeadState.front);
		SetShown(quarterHead, !showingSpineHead && mHeadState == HeadState.quarter);
		SetShown(backHead, !showingSpineHead && mHeadState == HeadState.back);
		SetShown(spineHead, showingSpineHead);
	}

	private static void SetShown(GameObject head, bool shown)
	{
		if (head != null)
		{
			head.SetActive(shown);
		}
	}
}
