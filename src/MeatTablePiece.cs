/*
 * Marks a selectable table piece and caches its game, collider and sprite renderer on first use.
 * Positioner is taken from the parent hierarchy in Awake or SetStartVariables.
 * ReattachToPositioner parents the piece back under that positioner after it has been lifted out;
 * with no positioner, the parent is left unchanged.
 */
using UnityEngine;

public class MeatTablePiece : MonoBehaviour
{
	private MeatTableGame meatTable;

	private MeatTableGame MeatTable
	{
		get
		{
			if (meatTable == null)
			{
				meatTable = GetComponentInParent<MeatTableGame>();
			}
			return meatTable;
		}
	}

	private Collider2D coll2D;

	public Collider2D Collider2D
	{
		get
		{
			if (coll2D == null)
			{
				coll2D = GetComponent<Collider2D>();
			}
			return coll2D;
		}
	}

	private SpriteRenderer spriteRenderer;

	public SpriteRenderer SpriteRenderer
	{
		get
		{
			if (spriteRenderer == null)
			{
				spriteRenderer = GetComponent<SpriteRenderer>();
			}
			return spriteRenderer;
		}
	}

	public MeatTablePiecePositioner Positioner { get; set; }
	public bool CanSelect { get; private set; }

	void Awake()
	{
		SetStartVariables();
	}

	public void SetStartVariables()
	{
		CanSelect = true;
		// Finds a positioner only if the piece is under one at that moment; a piece parented
		// elsewhere gets null.
		Positioner = GetComponentInParent<MeatTablePiecePositioner>();
	}

	public void ReattachToPositioner()
	{
		if (Positioner != null)
		{
			transform.parent = Positioner.transform;
		}
	}
}
