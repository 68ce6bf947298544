using UnityEngine;

/// <summary>
/// Popup that explains what sharing a picture does. Setup shows it; Reset hides it again once the
/// picture screen is ready for the next picture.
/// </summary>
public class MeatTableShareDetailsUI : MonoBehaviour
{
	public void Setup()
	{
		NGUITools.SetActive(gameObject, true);
	}

	public void Reset()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
