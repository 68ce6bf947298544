/*
 * Builds a snapshot over two frames. First the table camera draws into a 460×400 render texture.
 * Then that texture is shown on a UI texture, which the composite camera draws into a 500×560
 * texture. The render textures are created on the first TakePicture; onPictureTaken fires after
 * the composite frame, once this object is deactivated.
 */
using UnityEngine;
using System.Collections;
using System;

public class MeatTablePictureCreator : MonoBehaviour
{
	public Action onPictureTaken;

	public Camera tableCamera;
	public Camera compositeCamera;
	public UITexture tableImageTexture;

	public RenderTexture tableRenderTexture;
	public RenderTexture compositeRenderTexture;

	private bool setup;

	private void Setup()
	{
		tableRenderTexture = new RenderTexture(460, 400, 16, RenderTextureFormat.ARGB32);
		tableCamera.targetTexture = tableRenderTexture;

		compositeRenderTexture = new RenderTexture(500, 560, 16, RenderTextureFormat.ARGB32);
		compositeCamera.targetTexture = compositeRenderTexture;

		setup = true;
	}

	public void TakePicture()
	{
		if (!setup)
		{
			Setup();
		}

		NGUITools.SetActive(gameObject, true);

		NGUITools.SetActive(tableCamera.gameObject, true);
		NGUITools.SetActive(compositeCamera.gameObject, false);

		// A new request restarts the sequence from the first frame.
		StopAllCoroutines();
		StartCoroutine(CreatePicture());
	}

	private IEnumerator CreatePicture()
	{
		// Lets the table camera finish a frame before the composite camera takes over.
		yield return new WaitForEndOfFrame();

		NGUITools.SetActive(tableCamera.gameObject, false);
		NGUITools.SetActive(compositeCamera.gameObject, true);

		tableImageTexture.mainTexture = tableRenderTexture;

		yield return new WaitForEndOfFrame();

		NGUITools.SetActive(compositeCamera.gameObject, false);

		NGUITools.SetActive(gameObject, false);

		if (onPictureTaken != null)
		{
			onPictureTaken.Invoke();
		}
	}
}
