using UnityEngine;

/// <summary>
/// Shows or hides the meshes (such as a Spine skeleton's) of this object and its children by
/// switching their renderers.
/// </summary>
public class MeshStateHandler : MonoBehaviour
{
	/// <summary>
	/// The renderers are looked up on every call, since Character calls this from its own Awake.
	/// </summary>
	public void SetState(bool state)
	{
		foreach (MeshRenderer meshRenderer in GetComponentsInChildren<MeshRenderer>())
		{
			meshRenderer.enabled = state;
		}
	}
}
