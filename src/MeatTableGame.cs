/*
 * Runs a puzzle table where pieces in a trough are picked by a raycast at the pointer, dragged
 * with the left button or one finger, rotated with the right button or two fingers, and dropped
 * either in the work area or back onto their trough positioner. Update reads input each frame and
 * sends it through UpdateSelection, UpdatePieceRotation and the drag code, which all share
 * activePiece and the selected, dragging and rotating flags. The trough and table coroutines
 * switch canInput off while their animations play. Each public method that starts one of them
 * first stops all running coroutines, so a new request cancels the one in progress. Sprite sort
 * orders decide which of several overlapping pieces a click picks.
 */
using UnityEngine;
using System.Collections;
using System;

public class MeatTableGame : MonoBehaviour
{
	/// <summary>
	/// Sort order given to the held piece; ReorderPiecesOnTable packs the table pieces just below
	/// it.
	/// </summary>
	private const int topSpriteSortOrder = 1000;

	/// <summary>
	/// Invoked with true by Enable and with false by Disable.
	/// </summary>
	public System.Action<bool> onEnableChanged;

	public BoxCollider2D workAreaCollider2D;
	public MeatTablePieceHighlight pieceHighlight;

	public Transform troughTransform;
	public Transform piecesTransform;

	public AnimationCurve clearTableCurve;
	/// <summary>
	/// World-space distance a piece already on the table must travel before it starts dragging;
	/// pieces picked from the trough drag at once.
	/// </summary>
	public float minMoveThreshold = 0.1f;

	/// <summary>
	/// Degrees of right-button rotation per world unit of horizontal pointer travel.
	/// </summary>
	public float mouseRotationSpeed = 5f;
	/// <summary>
	/// Seconds an idle selected piece keeps its highlight before it is deselected.
	/// </summary>
	public float pieceDeselectTimeout = 2.5f;

	public GameObject instructionsButtonGO;

	public AudioClip[] selectMeatAudioClips;
	public AudioClip slideInMeatAudioClip;

	/// <summary>
	/// Cleared while the trough and table coroutines run; while it is false, Update drops any
	/// active piece.
	/// </summary>
	private bool canInput = true;

	private MeatTablePiece activePiece;

	private bool isPieceSelected;
	/// <summary>
	/// Whether the piece was in the work area when picked; this decides whether the drag threshold
	/// applies.
	/// </summary>
	private bool wasSelectedPieceOnTable;

	private Vector3 selectStartPosition;
	private Vector3 lastInputPosition;
	private Vector3 rotateStartPosition;

	private float startRotation;

	private bool dragging;
	private bool rotating;
	private bool wasTouchRotating;

	private bool resetting;

	private float deselectTimer = 0f;

	private bool clearTableAfterTrough;
	/// <summary>
	/// Starts at 100 and grows with each piece sent back to the trough, so the most recently
	/// returned piece draws over earlier ones.
	/// </summary>
	private int troughSortOrder = 100;
	private TouchRotation touchRotation = new TouchRotation();
	/// <summary>
	/// Holds at most 8 hits; any further overlapping colliders under the pointer are not
	/// considered.
	/// </summary>
	private RaycastHit2D[] raycast2dBuffer = new RaycastHit2D[8];
	/// <summary>
	/// Pieces resting in the work area, ordered from bottom to top; a piece leaves the list while
	/// held and rejoins it on release.
	/// </summary>
	private BetterList<MeatTablePiece> piecesOnTableList = new BetterList<MeatTablePiece>();
	/// <summary>
	/// -1 means no clip has played yet, so the first pick may use any index.
	/// </summary>
	private int previousMeatSelectAudioIndex = -1;

	private MeatTablePiecePositioner[] piecePositioners;

	void Awake()
	{
		NGUITools.SetActive(pieceHighlight.gameObject, false);
		piecePositioners = GetComponentsInChildren<MeatTablePiecePositioner>();

		// Lets a single touch drive the GetMouseButton checks that Update relies on.
		Input.simulateMouseWithTouches = true;
	}

	void Start()
	{
		// The first fill passes false, so no trough-clear animation plays before it.
		StartCoroutine(NewTroughCoroutine(false));
	}

	void Update()
	{
		if (resetting)
		{
			return;
		}

		if (canInput)
		{
			// check for input
			Vector3 inputPosition = GetInputPosition(Input.mousePosition);

			bool shouldRotateActivePiece = false;

			// With two touches on an active piece, selection is skipped so the pinch rotates that
			// piece instead of picking another one.
			if (activePiece != null && Input.touchCount >= 2)
			{
				shouldRotateActivePiece = true;
			}

			if (!shouldRotateActivePiece)
			{
				if (Input.GetMouseButtonDown(0))	// leftmouse button
				{
					UpdateSelection(inputPosition, false, false);
				}
				else if (Input.GetMouseButtonDown(1))	// rightmouse button
				{
					// A right-click selects only pieces already in the work area, and it plays no
					// pick sound.
					UpdateSelection(inputPosition, true, true);
				}
			}

			if (activePiece != null)
			{
				// Releasing the left button drops the piece. Outside the work area it goes back to
				// its trough slot; inside, it joins the table list.
				if (Input.GetMouseButtonUp(0))
				{
					// check if active piece is still on work area
					if (!PieceIsInWorkArea(activePiece))
					{
						// it's not, re-attach to trough
						activePiece.ReattachToPositioner();
						activePiece.SpriteRenderer.sortingOrder = troughSortOrder++;
						piecesOnTableList.Remove(activePiece);
						activePiece = null;
						pieceHighlight.Hide();
					}
					else if (!piecesOnTableList.Contains(activePiece))
					{
						piecesOnTableList.Add(activePiece);
					}

					// reset
					isPieceSelected = false;
					// activePiece stays set after a drop on the table, so the piece can still be
					// rotated and the deselect timer starts counting.
					dragging = false;
				}
				else
				{
					// handle rotation
					UpdatePieceRotation(inputPosition);

					// if two fingers are being used, don't allow drag input
					bool allowDragInput = true;
					if (Input.touchSupported && Input.touchCount > 1)
					{
						allowDragInput = false;
					}

					// handle drag
					if (isPieceSelected)
					{
						if (Input.GetMouseButton(0))
						{
							if (allowDragInput)
							{
								// determine if we start dragging
								if (!dragging)
								{
									float dist = Vector3.Distance(selectStartPosition, inputPosition);
									// Example: with minMoveThreshold 0.1, a table piece nudged
									// 0.05 units stays put, while a trough piece drags from the
									// first frame.
									dragging = !wasSelectedPieceOnTable || (dist >= minMoveThreshold);
								}

								if (dragging)
								{
									// Moves by the per-frame delta instead of snapping to the
									// pointer, so the point where the piece was grabbed stays
									// under the pointer.
									Vector3 delta = inputPosition - lastInputPosition;

									activePiece.transform.position += delta;
								}
							}

							lastInputPosition = inputPosition;
						}
					}
					else
					{
						// After release, with no drag or rotation, the highlight fades. With
						// pieceDeselectTimeout 2.5, at 1.25 s t is 0.5 and the highlight is at
						// half alpha; at 2.5 s the piece is deselected.
						if (!dragging && !rotating)
						{
							deselectTimer += Time.deltaTime;
							float t = deselectTimer / pieceDeselectTimeout;
							pieceHighlight.UpdateFadeout(1f - t);
							if (t >= 1f)
							{
								DeselectActivePiece();
							}
						}
					}
				}
			}
		}
		else
		{
			// force deselect
			if (activePiece != null)
			{
				DeselectActivePiece();
			}
		}
	}

	/// <summary>
	/// Picks the piece with the highest sortingOrder among the colliders under the point. If
	/// nothing is hit, the current selection is left as it is. If the hit is not a selectable
	/// piece, or selectWorkAreaOnly is set and the piece is outside the work area, the selection is
	/// cleared.
	/// </summary>
	private void UpdateSelection(Vector3 inputPosition, bool selectWorkAreaOnly, bool isRotateSelection)
	{
		// A zero direction turns the cast into a point test at inputPosition.
		int hits = Physics2D.RaycastNonAlloc(inputPosition, Vector2.zero, raycast2dBuffer);

		if (hits > 0)
		{
			// find highest sprite on table
			MeatTablePiece foundSelection = null;
			int currentHighest = int.MinValue;
			for (int i = 0; i < hits; ++i)
			{
				MeatTablePiece piece = raycast2dBuffer[i].collider.GetComponent<MeatTablePiece>();

				if (piece != null && piece.SpriteRenderer.sortingOrder > currentHighest)
				{
					currentHighest = piece.SpriteRenderer.sortingOrder;
					foundSelection = piece;
				}
			}

			if (foundSelection != null && foundSelection.CanSelect)
			{
				if (!selectWorkAreaOnly || PieceIsInWorkArea(foundSelection))
				{
					PieceSelected(foundSelection, !isRotateSelection);
				}
				else
				{
					activePiece = null;
					pieceHighlight.Hide();
				}
			}
			else
			{
				activePiece = null;
				pieceHighlight.Hide();
			}
		}
	}

	/// <summary>
	/// Rotates activePiece only while it is in the work area. Two or more touches rotate it by the
	/// touchRotation change. Otherwise, holding the right button sets the angle from the horizontal
	/// travel since the rotation started.
	/// </summary>
	private void UpdatePieceRotation(Vector3 inputPosition)
	{
		if (PieceIsInWorkArea(activePiece))
		{
			bool isTouchRotating = false;
			if (Input.touchSupported)
			{
				if (Input.touchCount >= 2)
				{
					print ("tr");
					isTouchRotating = true;
					wasTouchRotating = true;
				}
				else if (wasTouchRotating)
				{
					print ("rotate deselect");
					// When a pinch ends, the piece is added to the table list and the selection is
					// fully reset.
					if (!piecesOnTableList.Contains(activePiece))
					{
						piecesOnTableList.Add(activePiece);
					}
					ResetVariables();
					wasTouchRotating = false;
				}
			}

			if (!isTouchRotating)
			{
				if (Input.GetMouseButtonUp(1))
				{
					rotating = false;
					// a right-button selection ends here; a piece still held by the left button stays selected
					isPieceSelected = Input.GetMouseButton(0);
					if (!piecesOnTableList.Contains(activePiece))
					{
						piecesOnTableList.Add(activePiece);
					}
				}
				else if (Input.GetMouseButton(1))
				{
					if (!rotating)
					{
						StartRotation(inputPosition);
					}

					Vector3 delta = inputPosition - rotateStartPosition;
					// Example: with mouseRotationSpeed 5, moving the pointer 2 units right turns
					// the piece 10 degrees clockwise from startRotation.
					float angleOffset = -delta.x * mouseRotationSpeed;
					activePiece.transform.rotation = Quaternion.Euler(0f, 0f, startRotation + angleOffset);
				}
			}
			else
			{
				if (!rotating)
				{
					StartRotation(inputPosition);
				}

				float rotationAmount = 0f;
				float rotationChange = 0f;
				touchRotation.GetRotation(ref rotationAmount, ref rotationChange);

				float z = activePiece.transform.rotation.eulerAngles.z;
				// The touch change is doubled, and the result is wrapped into the range 0 to 360.
				z += rotationChange * 2f;
				z = Mathf.Repeat(z, 360f);

				activePiece.transform.rotation = Quaternion.Euler(0f, 0f, z);
			}
		}
	}

	/// <summary>
	/// Records the pointer position and angle as the base for the rotation, and resets the deselect
	/// timer and highlight alpha.
	/// </summary>
	private void StartRotation(Vector3 inputPosition)
	{
		rotating = true;
		rotateStartPosition = inputPosition;
		deselectTimer = 0f;
		startRotation = activePiece.transform.rotation.eulerAngles.z;
		pieceHighlight.UpdateFadeout(1f);
	}

	public void Enable()
	{
		enabled = true;
		NGUITools.SetActive(instructionsButtonGO, true);

		if (onEnableChanged != null)
		{
			onEnableChanged.Invoke(true);
		}
	}

	/// <summary>
	/// Clears the selection state but leaves every piece where it is.
	/// </summary>
	public void Disable()
	{
		enabled = false;
		ResetVariables();
		NGUITools.SetActive(instructionsButtonGO, false);

		if (onEnableChanged != null)
		{
			onEnableChanged.Invoke(false);
		}
	}

	private void ResetVariables()
	{
		activePiece = null;
		deselectTimer = 0f;
		rotating = false;
		dragging = false;
		isPieceSelected = false;
		pieceHighlight.Hide();
	}

	/// <summary>
	/// Unlike ResetVariables, this leaves isPieceSelected and dragging unchanged.
	/// </summary>
	private void DeselectActivePiece()
	{
		deselectTimer = 0f;
		rotating = false;
		activePiece = null;
		pieceHighlight.Hide();
	}

	public void ClearTrough()
	{
		StopAllCoroutines();
		StartCoroutine(ClearTroughCoroutine());
	}

	/// <summary>
	/// Input stays blocked for the length of the clip plus 0.1 s.
	/// </summary>
	private IEnumerator ClearTroughCoroutine()
	{
		canInput = false;

		Animation troughClearAnimation = troughTransform.GetComponent<Animation>();
		troughClearAnimation.Play("MeatTable_clearTrough");
		yield return new WaitForSeconds(troughClearAnimation.clip.length);

		yield return new WaitForSeconds(0.1f);

		canInput = true;
	}

	public void NewTrough()
	{
		StopAllCoroutines();
		StartCoroutine(NewTroughCoroutine(true));
	}

	private IEnumerator NewTroughCoroutine(bool clearTrough)
	{
		if (clearTrough)
		{
			// The clear coroutine turns input back on when it ends, so input is switched off again
			// just below.
			yield return StartCoroutine(ClearTroughCoroutine());
		}

		canInput = false;

		// make sure scale is reset in case a rebuild table was spawned
		piecesTransform.transform.localScale = Vector3.one;

		// get new sprites for pieces
		for (int i = 0; i < piecePositioners.Length; ++i)
		{
			piecePositioners[i].PrepareForNewSprite();
			piecePositioners[i].SetRandomValidSprite();
		}

		Animation newTroughAnimation = troughTransform.GetComponent<Animation>();
		newTroughAnimation.Play("MeatTable_newTrough");
		PlaySound(slideInMeatAudioClip, 1f, 1f);
		yield return new WaitForSeconds(newTroughAnimation.clip.length);

		canInput = true;
	}

	public void ClearTableAfterTrough()
	{
		clearTableAfterTrough = true;
	}

	public void NewTable()
	{
		NewTable(false);
	}

	public void NewTable(bool onlyClearTrough)
	{
		StopAllCoroutines();
		StartCoroutine(NewTableCoroutine(onlyClearTrough));
	}

	private IEnumerator NewTableCoroutine(bool onlyClearTrough)
	{
		// Overrides any earlier ClearTableAfterTrough call with a value taken from
		// onlyClearTrough.
		clearTableAfterTrough = !onlyClearTrough;

		yield return StartCoroutine(ClearTroughCoroutine());

		// disable input until done
		canInput = false;

		if (clearTableAfterTrough)
		{
			// Each table piece tweens down to y = -5 over 0.5 s, with starts 0.05 s apart. After a
			// further 0.5 s wait, all of them go back to the pool.
			for (int i = 0; i < piecesOnTableList.size; ++i)
			{
				TweenPosition posTween = Toolbox.GetOrAddComponent<TweenPosition>(piecesOnTableList[i].gameObject);
				posTween.from = piecesOnTableList[i].transform.localPosition;
				posTween.to = new Vector3(piecesOnTableList[i].transform.localPosition.x, -5f, 0f);
				posTween.animationCurve = clearTableCurve;
				posTween.duration = 0.5f;
				posTween.ResetToBeginning();
				posTween.PlayForward();

				yield return new WaitForSeconds(0.05f);
			}

			yield return new WaitForSeconds(0.5f);

			for (int i = 0; i < piecesOnTableList.size; ++i)
			{
				MeatTableObjectPool.Destroy(piecesOnTableList[i].gameObject);
			}

			piecesOnTableList.Clear();
		}

		yield return StartCoroutine(NewTroughCoroutine(false));

		// enable input
		canInput = true;
	}

	/// <summary>
	/// Taking a table piece out of the list before reordering keeps the other table pieces stacked
	/// below the held one. Reparenting to the trough's parent detaches the piece from its
	/// positioner.
	/// </summary>
	private void PieceSelected(MeatTablePiece piece, bool playSelectSFX)
	{
		activePiece = piece;

		// update variables
		isPieceSelected = true;
		selectStartPosition = GetInputPosition(Input.mousePosition);
		lastInputPosition = selectStartPosition;

		deselectTimer = 0f;

		wasSelectedPieceOnTable = PieceIsInWorkArea(piece);
		if (wasSelectedPieceOnTable)
		{
			piecesOnTableList.Remove(piece);
		}

		// reorder pieces on table to just below the piece being moved
		ReorderPiecesOnTable();

		// put sprite on top
		piece.SpriteRenderer.sortingOrder = topSpriteSortOrder;

		// lift out of trough
		piece.transform.parent = troughTransform.parent;

		// do pickup fx
		pieceHighlight.Show(piece);

		// play sound
		if (playSelectSFX)
		{
			PlaySelectMeatSound();
		}
	}

	private void ReorderPiecesOnTable()
	{
		for (int i = 0; i < piecesOnTableList.size; ++i)
		{
			// Example: with 3 pieces on the table they get orders 995, 996 and 997, all below the
			// held piece at 1000.
			int order = (topSpriteSortOrder - 2) - (piecesOnTableList.size) + i;
			piecesOnTableList[i].SpriteRenderer.sortingOrder = order;
		}
	}

	private bool PieceIsInWorkArea(MeatTablePiece piece)
	{
		// this piece is in the work area if its centre is contained by the
		// workAreaCollider2D
		Vector2 pieceCenter = piece.Collider2D.bounds.center;
		Bounds collBounds = workAreaCollider2D.bounds;
		// Uses strict comparisons against axis-aligned bounds, so a centre lying exactly on the
		// border counts as outside.
		return (pieceCenter.x > collBounds.min.x && pieceCenter.x < collBounds.max.x &&
		        pieceCenter.y > collBounds.min.y && pieceCenter.y < collBounds.max.y);
	}

	private Vector3 GetInputPosition(Vector3 pos)
	{
		// Depends on Camera.main; z is set to 0 so that distances and raycasts stay in the plane.
		Vector3 inputPosition = Camera.main.ScreenToWorldPoint(pos);
		inputPosition.z = 0f;
		return inputPosition;
	}

	/// <summary>
	/// Draws again until the index differs from the last one, so with two or more clips the same
	/// clip never plays twice in a row. With a single clip, the loop exits after one draw.
	/// </summary>
	private void PlaySelectMeatSound()
	{
		int index = previousMeatSelectAudioIndex;
		while (index == previousMeatSelectAudioIndex)
		{
			index = UnityEngine.Random.Range(0, selectMeatAudioClips.Length);
			if (selectMeatAudioClips.Length <= 1)
			{
				break;
			}
		}
		previousMeatSelectAudioIndex = index;

		// play the audio clip
		float pitch = UnityEngine.Random.Range(0.9f, 1.1f);
		PlaySound(selectMeatAudioClips[index], 0.4f, pitch);
	}

	private void PlaySound(AudioClip clip, float volume, float pitch)
	{
		NGUITools.PlaySound(clip, volume, pitch);
	}
}
