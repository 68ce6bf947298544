/*
 * Shows an instructions overlay with a background fade and an animation, and reveals the close
 * button only once the animation clip has finished. Close re-enables the MeatTableGame found among
 * the parents and hides the overlay; onInstructionsShown reports true on show and false on close.
 */
using UnityEngine;
using System.Collections;
using System;

public class MeatTableInstructionsUI : MonoBehaviour
{
	public System.Action<bool> onInstructionsShown;

	public UI2DSprite backgroundSprite;
	public UIButton closeButton;

	public void Show()
	{
		NGUITools.SetActive(gameObject, true);
		StartCoroutine(ShowCoroutine());
	}

	private IEnumerator ShowCoroutine()
	{
		// Kept hidden until the animation clip ends, so the overlay cannot be closed partway
		// through the animation.
		NGUITools.SetActive(closeButton.gameObject, false);

		TweenAlpha tweenAlpha = backgroundSprite.GetComponent<TweenAlpha>();
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();
		Animation animation = GetComponent<Animation>();
		animation.Play();

		if (onInstructionsShown != null)
		{
			onInstructionsShown.Invoke(true);
		}

		yield return new WaitForSeconds(animation.clip.length);

		NGUITools.SetActive(closeButton.gameObject, true);
	}

	public void Close()
	{
		// reactivate meat table
		MeatTableGame meatTableGame = GetComponentInParent<MeatTableGame>();
		meatTableGame.Enable();

		NGUITools.SetActive(gameObject, false);
		
		if (onInstructionsShown != null)
		{
			onInstructionsShown.Invoke(false);
		}
	}
}
