/*
 * Fades the logo in at startup and shows the play button once the fade ends. Pressing play hides
 * the button, fades the logo back out, and then loads "MeatTableScene". Both waits use the
 * duration of the logo's TweenAlpha.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class MeatTableMainMenu : MonoBehaviour
{
	public UI2DSprite logoImage;
	public UIButton playButton;
	public Animation playButtonAnimation;

	void Awake()
	{
		// The logo starts fully transparent and the button hidden until the startup tween runs.
		logoImage.alpha = 0f;
		NGUITools.SetActive(playButton.gameObject, false);
	}

	void Start()
	{
		StartCoroutine(StartupAnimationCoroutine());
	}

	private IEnumerator StartupAnimationCoroutine()
	{
		TweenAlpha tweenAlpha = logoImage.GetComponent<TweenAlpha>();
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();

		yield return new WaitForSeconds(tweenAlpha.duration);

		NGUITools.SetActive(playButton.gameObject, true);
	}

	public void PlayClicked()
	{
		StartCoroutine(PlayAnimationCoroutine());
	}

	private IEnumerator PlayAnimationCoroutine()
	{
		NGUITools.SetActive(playButton.gameObject, false);

		TweenAlpha tweenAlpha = logoImage.GetComponent<TweenAlpha>();
		tweenAlpha.PlayReverse();

		yield return new WaitForSeconds(tweenAlpha.duration);

		SceneManager.LoadScene("MeatTableScene");
	}
}
