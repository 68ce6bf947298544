using UnityEngine;

/// <summary>
/// Simple script that sets the active state of a target object when clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		// Without a target a click does nothing; state decides whether the target is shown or
		// hidden.
		if (target != null) NGUITools.SetActive(target, state);
	}
}
