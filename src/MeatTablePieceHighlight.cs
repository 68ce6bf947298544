/*
 * Draws a spinning, pulsing highlight around the held piece. Show sizes it to the piece's sprite
 * and starts following the piece's transform. Update spins it, pulses the alpha of each sprite and
 * keeps it on the piece. UpdateFadeout scales all the alpha for the deselect fade.
 */
using UnityEngine;

public class MeatTablePieceHighlight : MonoBehaviour
{
	public SpriteRenderer[] sprites;

	private const float size = 600f;

	private Transform followTransform;

	public float rotationSpeed = 5f;
	public float alphaChangeSpeed = 2f;
	public float minAlpha = 0.25f;
	public float padding = 150f;

	private float masterAlpha = 1f;

	public void Show(MeatTablePiece piece)
	{
		NGUITools.SetActive(gameObject, true);
		masterAlpha = 1f;
		followTransform = piece.transform;
		transform.position = followTransform.position;

		Sprite pieceSprite = piece.SpriteRenderer.sprite;
		// Example: a 300×200 pixel sprite with padding 150 gives 450, and 450 / 600 gives a scale
		// of 0.75.
		float paddedSize = (pieceSprite.rect.size.x > pieceSprite.rect.size.y ? pieceSprite.rect.size.x : pieceSprite.rect.size.y) + padding;
		float scale = paddedSize / size;
		transform.localScale = new Vector3(scale, scale);
	}

	public void Hide()
	{
		NGUITools.SetActive(gameObject, false);
		followTransform = null;
	}

	public void UpdateFadeout(float t)
	{
		masterAlpha = t;
	}

	void Update()
	{
		for (int i = 0; i < sprites.Length; ++i)
		{
			// Each sprite's phase is offset by 100 radians per index, so the sprites pulse out of
			// step. Alpha swings between minAlpha and 1 and is then multiplied by masterAlpha.
			float t = ((Mathf.Sin(Time.realtimeSinceStartup * alphaChangeSpeed + i * 100) + 1f) / 2f);
			sprites[i].color = new Color(sprites[i].color.r, sprites[i].color.g, sprites[i].color.b, Mathf.Lerp(minAlpha, 1f, t) * masterAlpha);
		}

		// The spin uses deltaTime while the pulse uses realtimeSinceStartup, so with timeScale at
		// zero only the spin stops.
		gameObject.transform.Rotate(new Vector3(0f, 0f, rotationSpeed * Time.deltaTime));

		if (followTransform != null)
		{
			transform.position = followTransform.position;
		}
	}
}
