using UnityEngine;

/// <summary>
/// A door to another scene: the tap (after the walk, if set) leaves a note of the scene being left,
/// so the next scene's iris opens on the door leading back, saves and loads otherSceneName.
/// </summary>
public class EnterOtherSceneInteraction : Interaction
{
	public string otherSceneName;

	protected override void DoInteraction()
	{
		CameFromSceneMessage.CreateMessage(Application.loadedLevelName);
		LevelLoadManager.LoadLevel(otherSceneName, true);

		base.DoInteraction();
	}

	protected override string gizmoIconName
	{
		get { return "Icons/EnterOtherSceneInteractionIcon.png"; }
	}
}
