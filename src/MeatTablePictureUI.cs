/*
 * Drives the screen shown after a picture is taken. Flash shows the flash sprite at full alpha and
 * hides the buttons. ShowPicture displays the composite texture, fades the flash out and then
 * brings back the cancel and share buttons. Saving copies the composite render texture into a
 * reused Texture2D and either writes a PNG under persistentDataPath or passes the PNG bytes and
 * socialMessage to Facebook.FB.PostPicture. Discarding hides the panel, clears the camera once and
 * re-enables the MeatTableGame in the parent.
 */
using UnityEngine;
using System.Collections;

public class MeatTablePictureUI : MonoBehaviour
{
	private enum PictureSaveType
	{
		Disk,
		Facebook,
	}

	public MeatTablePictureCreator pictureCreator;
	public UITexture pictureTexture;
	public UI2DSprite fullscreenFlashSprite;
	public UIPanel mainPanel;
	public UIButton confirmButton;
	public UIButton shareButton;
	public UIButton cancelButton;
	public UIGrid buttonGrid;
	public GameObject sharePopup;
	public MeatTableShareDetailsUI shareDetailsUI;

	private Texture2D saveTexture;
	private string socialMessage = string.Empty;

	void Awake()
	{
		// Subscribed in Awake, so this object must have woken before the creator reports a
		// picture.
		pictureCreator.onPictureTaken += ShowPicture;
	}

	public void Flash()
	{
		NGUITools.SetActive(gameObject, true);

		NGUITools.SetActive(mainPanel.gameObject, true);
		NGUITools.SetActive(fullscreenFlashSprite.gameObject, true);

		ShowButtons(false);
		NGUITools.SetActive(sharePopup, false);
		NGUITools.SetActive(shareDetailsUI.gameObject, false);

		fullscreenFlashSprite.alpha = 1f;
	}

	public void ShowPicture()
	{
		NGUITools.SetActive(gameObject, true);

		pictureTexture.mainTexture = pictureCreator.compositeRenderTexture;

		AchievementManager.UnlockAchievement("achievement06");

		// If no flash is showing, the buttons appear straight away.
		if (fullscreenFlashSprite.gameObject.activeSelf)
		{
			TweenAlpha tweenAlpha = Toolbox.GetOrAddComponent<TweenAlpha>(fullscreenFlashSprite.gameObject);
			tweenAlpha.ResetToBeginning();
			tweenAlpha.PlayForward();
			EventDelegate.Add(tweenAlpha.onFinished, FlashFadeOutFinished);
		}
		else
		{
			FlashFadeOutFinished();
		}
	}

	public void SavePicture()
	{
		StartCoroutine(SavePictureCoroutine(PictureSaveType.Disk));
	}

	public void DiscardPicture()
	{
		ReturnToGame();
	}

	public void SharePicture()
	{
		NGUITools.SetActive(shareButton.gameObject, false);
		ShowShareDetailsPopup();
	}

	public void ShareOnFacebook()
	{
		StartCoroutine(SavePictureCoroutine(PictureSaveType.Facebook));
	}

	public void CancelSharing()
	{
		ShowSharePopup(false);
	}

	/// <summary>
	/// Showing the popup hides confirm, cancel and share; hiding it shows all three again.
	/// </summary>
	public void ShowSharePopup(bool show)
	{
		NGUITools.SetActive(sharePopup, show);

		NGUITools.SetActive(confirmButton.gameObject, !show);
		NGUITools.SetActive(cancelButton.gameObject, !show);

		if (show)
		{
			NGUITools.SetActive(shareButton.gameObject, false);
		}
		else
		{
			ShowShareButton();
		}
	}

	public void ShowShareDetailsPopup()
	{
		NGUITools.SetActive(sharePopup, false);

		NGUITools.SetActive(confirmButton.gameObject, false);
		NGUITools.SetActive(cancelButton.gameObject, false);

		shareDetailsUI.Setup();
	}

	public void SetSocialMessage(string message)
	{
		socialMessage = message;
	}

	private void FlashFadeOutFinished()
	{
		NGUITools.SetActive(fullscreenFlashSprite.gameObject, false);

		ShowButtons(true);
		buttonGrid.repositionNow = true;

		shareDetailsUI.Reset();
	}

	private void ShowButtons(bool show)
	{
		// Confirm stays hidden in both cases.
		NGUITools.SetActive(confirmButton.gameObject, false);
		NGUITools.SetActive(cancelButton.gameObject, show);

		if (show)
		{
			ShowShareButton();
		}
		else
		{
			NGUITools.SetActive(shareButton.gameObject, false);
		}
	}

	private void ShowShareButton()
	{	
		NGUITools.SetActive(shareButton.gameObject, true);
	}

	private void OnShareFinished()
	{
		ShowSharePopup(false);
	}

	private void ReturnToGame()
	{
		StartCoroutine(ReturnToGameCoroutine());
	}

	private IEnumerator ReturnToGameCoroutine()
	{
		NGUITools.SetActive(mainPanel.gameObject, false);

		// need to clear framebuffer to prevent Unity's UI position quirk
		Camera cam = GetComponentInChildren<Camera>();
		cam.clearFlags = CameraClearFlags.SolidColor;
		// Clears with a solid colour for one fixed step, then switches back to depth-only
		// clearing.
		yield return new WaitForFixedUpdate();
		cam.clearFlags = CameraClearFlags.Depth;

		// reactivate meat table
		MeatTableGame game = GetComponentInParent<MeatTableGame>();
		game.Enable();

		NGUITools.SetActive(gameObject, false);
	}

	private IEnumerator SavePictureCoroutine(PictureSaveType saveType)
	{
		// The buttons stay hidden during the capture and return in OnSavedPictureToDisk or
		// OnFacebookPostPicture.
		ShowButtons(false);

		yield return new WaitForFixedUpdate();

		RenderTexture rt = pictureCreator.compositeRenderTexture;
		// Created once at the render texture's size, reused for later saves, and freed in
		// OnDestroy.
		if (saveTexture == null)
		{
			saveTexture = new Texture2D(rt.width, rt.height, TextureFormat.RGB24, false);
		}

		// ReadPixels reads from the active render texture, so it is set only for the read and
		// cleared afterwards.
		RenderTexture.active = rt;
		saveTexture.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
		RenderTexture.active = null;

		if (saveType == PictureSaveType.Disk)
		{
			SaveTexture(saveTexture);
		}
		else
		{
			Facebook.FB.PostPicture(saveTexture.EncodeToPNG(), socialMessage, OnFacebookPostPicture);
		}
	}

	private void SaveTexture(Texture2D texture2D)
	{
		byte[] bytes = texture2D.EncodeToPNG();
		// The file name carries the local time down to milliseconds, so saves made in different
		// milliseconds get different files.
		string path = System.IO.Path.Combine(Application.persistentDataPath, "MeatTable_" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".png");
		System.IO.File.WriteAllBytes(path, bytes);
		Debug.Log("Saved picture to " + path);
		OnSavedPictureToDisk(true);
	}

	private void OnSavedPictureToDisk(bool success)
	{
		ShowButtons(true);
	}

	private void OnFacebookPostPicture(bool success)
	{
		ShowButtons(true);
	}

	void OnDestroy()
	{
		Destroy(saveTexture);
	}
}
