using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The dead-head puzzle panel: knows which mount points hold a part, and once every DeadHeadPart
/// under it sits on a correct mount the puzzle is solved and solvedToken is given.
/// </summary>
public class InventoryGUIDeadHeadPanel : MonoBehaviour
{
	public static InventoryGUIDeadHeadPanel instance { get; private set; }

	public SoundSource takeSound;
	public SoundSource putSound;
	public string solvedToken = "DeadHeadSolved";

	public bool Solved { get; private set; }

	HashSet<string> claimedMountPoints = new HashSet<string>();
	DeadHeadPart[] parts;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Shows each part on the mount it starts on and claims those mounts.
	/// </summary>
	void Start()
	{
		parts = GetComponentsInChildren<DeadHeadPart>(true);
		foreach (DeadHeadPart part in parts)
		{
			part.Mount(part.MountedTo);
			ClaimMountPoint(part.MountedTo);
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public bool CanClaimMountPoint(string mountName)
	{
		return mountName != DeadHeadPart.draggedName && !claimedMountPoints.Contains(mountName);
	}

	/// <summary>
	/// The loose ("Dragged") state is not a mount point, so it is never recorded.
	/// </summary>
	public void ClaimMountPoint(string mountName)
	{
		if (mountName == DeadHeadPart.draggedName)
		{
			return;
		}
		claimedMountPoints.Add(mountName);
		CheckSolved();
	}

	public void ReleaseMountPoint(string mountName)
	{
		claimedMountPoints.Remove(mountName);
	}

	void CheckSolved()
	{
		if (Solved || parts == null)
		{
			return;
		}
		foreach (DeadHeadPart part in parts)
		{
			if (!part.CorrectlyMounted)
			{
				return;
			}
		}
		Solved = true;
		if (TokenManager.instance != null)
		{
			TokenManager.instance.AddToken(solvedToken);
		}
	}
}
