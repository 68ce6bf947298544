/*
 * Keeps one static pool of inactive MeatTablePiece objects, each built with a SpriteRenderer and a
 * PolygonCollider2D. GetPiece returns the first inactive piece or creates a new one. Destroy
 * deactivates a piece and parents it back under the pool, and really destroys any object that is
 * not a piece. A second pool instance destroys its own GameObject in Awake.
 */
using UnityEngine;

public class MeatTableObjectPool : MonoBehaviour
{
	private static MeatTableObjectPool instance;

	public int initSize = 10;

	private BetterList<MeatTablePiece> pool = new BetterList<MeatTablePiece>();
	private int createCount;

	void Awake()
	{
		// singleton 
		if (instance == null)
		{
			instance = this;
			Init();
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	private void Init()
	{
		for (int i = 0; i < initSize; ++i)
		{
			CreatePiece();
		}
	}

	/// <summary>
	/// Returns a piece that is still inactive, so the caller has to activate it. The static
	/// instance must already exist.
	/// </summary>
	public static MeatTablePiece GetPiece()
	{
		// find an unused
		MeatTablePiece piece = null;
		for (int i = 0; i < instance.pool.size; ++i)
		{
			if (!instance.pool[i].gameObject.activeSelf)
			{
				piece = instance.pool[i];
				break;
			}
		}

		// none found
		if (piece == null)
		{
			piece = instance.CreatePiece();
			print ("created runtime piece");
		}

		return piece;
	}

	public static void Destroy(GameObject go)
	{
		MeatTablePiece piece = go.GetComponent<MeatTablePiece>();
		if (piece != null)
		{
			go.transform.parent = instance.transform;
			NGUITools.SetActive(go, false);

			// The Contains check keeps a returned piece from being listed twice.
			if (!instance.pool.Contains(piece))
			{
				instance.pool.Add(piece);
			}
		}
		else
		{
			// not a piece, destroy it
			UnityEngine.Object.Destroy(go);
		}
	}

	private MeatTablePiece CreatePiece()
	{
		// Objects are named sprite0, sprite1 and so on, from a counter that never resets.
		GameObject go = new GameObject("sprite" + createCount++);
		go.AddComponent<SpriteRenderer>();
		go.transform.parent = instance.transform;
		MeatTablePiece piece = go.AddComponent<MeatTablePiece>();
		piece.SendMessage("Awake");

		pool.Add(piece);

		go.AddComponent<PolygonCollider2D>();

		NGUITools.SetActive(go, false);
		return piece;
	}
}
