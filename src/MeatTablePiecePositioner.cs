using UnityEngine;

/// <summary>
/// A spot in the trough that holds one piece. Each new trough returns the old piece (if it is
/// still here) to the pool and shows a fresh piece with a random sprite from validSprites.
/// </summary>
public class MeatTablePiecePositioner : MonoBehaviour
{
	public Sprite[] validSprites;

	private MeatTablePiece piece;

	public void PrepareForNewSprite()
	{
		// A piece that was dragged onto the table has left this positioner and stays there.
		if (piece != null && piece.transform.parent == transform)
		{
			MeatTableObjectPool.Destroy(piece.gameObject);
		}
		piece = null;
	}

	public void SetRandomValidSprite()
	{
		piece = MeatTableObjectPool.GetPiece();
		piece.transform.parent = transform;
		piece.transform.localPosition = Vector3.zero;
		piece.transform.localRotation = Quaternion.identity;
		piece.transform.localScale = Vector3.one;
		piece.SpriteRenderer.sprite = validSprites[Random.Range(0, validSprites.Length)];
		NGUITools.SetActive(piece.gameObject, true);
		piece.SetStartVariables();
		piece.Positioner = this;

		// The collider outline is taken from the sprite when the collider is added.
		DestroyImmediate(piece.GetComponent<PolygonCollider2D>());
		piece.gameObject.AddComponent<PolygonCollider2D>();
	}
}
