/*
 * Holds a character's eight-way facing as an int and turns it into the left or right mirroring of
 * its Spine body and head. SetHeading stores the value and raises onHeadingChanged, and listeners
 * such as the move animator then call their own flip logic. Start finds the skeleton child and the
 * child named "Head", then restores a saved heading or falls back to startHeading. The heading and
 * its cached copy are written to a token string and read back in the same order.
 */
using UnityEngine;
using System;
using Spine.Unity;

public class CharacterHeading : SerialisationBehaviour
{
	public int cachedHeading = -1;

	private Vector3 cachedBodyRotation;

	public enum HorizontalHeading
	{
		Left,
		Right
	}

	public enum VerticalHeading
	{
		North,
		South
	}

	/// <summary>
	/// These values are the heading ints: N=0, NE=1, E=2, SE=3, S=4, SW=5, W=6, NW=7. Eight-entry
	/// name tables elsewhere are indexed with them.
	/// </summary>
	public enum Heading
	{
		N,
		NE,
		E,
		SE,
		S,
		SW,
		W,
		NW
	}

	public int currentHeading;

	public Heading startHeading = Heading.E;

	private Character character;

	private Transform bodyAnimTransform;
	private Transform headTransform;
	[HideInInspector] public SkeletonAnimation bodyAnimator;
	[HideInInspector] public FrontBackHead frontBackHead;

	public int heading
	{
		get;
		private set;
	}

	public HorizontalHeading horizontalHeading
	{
		get
		{
			// Headings 0 to 3 (N, NE, E, SE) face right and 4 to 7 (S, SW, W, NW) face left, so
			// heading 4 (S) gives Left.
			return (heading < 4) ? HorizontalHeading.Right : HorizontalHeading.Left;
		}
	}

	public VerticalHeading verticalHeading
	{
		get
		{
			return (heading == (int)Heading.N || heading == (int)Heading.NE || heading == (int)Heading.NW) ? VerticalHeading.North : VerticalHeading.South;
		}
	}

	public event Action onHeadingChanged;

	public void SetHeading(int newHeading)
	{
		// A repeated call with the same value neither updates the cache nor raises the event.
		if (heading == newHeading)
		{
			return;
		}

		heading = newHeading;

		cachedHeading = heading;

		if (onHeadingChanged != null)
			onHeadingChanged();
	}

	public void flipHead()
	{
		if (horizontalHeading == HorizontalHeading.Right)
		{
			headTransform.localRotation = Quaternion.Euler(new Vector3(headTransform.localRotation.x, 0, headTransform.localRotation.z));
		}
		else
		{
			headTransform.localRotation = Quaternion.Euler(new Vector3(headTransform.localRotation.x, 180, headTransform.localRotation.z));
		}
	}

	public void flipBody()
	{
		// The body is mirrored by a Y rotation of 0 or 180 degrees that keeps the cached X and Z,
		// and the result is cached again for the next flip.
		if (horizontalHeading == HorizontalHeading.Right)
		{
			if (bodyAnimator != null)
			{
				bodyAnimTransform.localRotation = Quaternion.Euler(new Vector3(cachedBodyRotation.x, 0, cachedBodyRotation.z));
				cachedBodyRotation = bodyAnimTransform.localRotation.eulerAngles;

				if (frontBackHead != null)
				{
					if (frontBackHead.usingLayeredHeads)
					{
						frontBackHead.swapHeadZ(false);
					}
					// A positive quaternion y means the head is still turned by the 180-degree
					// flip, so it is turned back only when it disagrees with the body's side.
					if (headTransform.localRotation.y > 0)
					{
						flipHead();
					}
				}
			}
		}
		else
		{
			if (bodyAnimator != null)
			{
				bodyAnimTransform.localRotation = Quaternion.Euler(new Vector3(cachedBodyRotation.x, 180, cachedBodyRotation.z));
				cachedBodyRotation = bodyAnimTransform.localRotation.eulerAngles;
				if (frontBackHead != null && frontBackHead.usingLayeredHeads)
				{
					frontBackHead.swapHeadZ(true);
				}
				if (frontBackHead != null && headTransform.localRotation.y <= 0)
				{
					flipHead();
				}
			}
		}
	}

	public override  void Start()
	{
		if (GetComponentInChildren<SkeletonAnimation>() != null)
		{
			bodyAnimator = GetComponentInChildren<SkeletonAnimation>();
		}

		if (bodyAnimator != null)
		{
			bodyAnimTransform = bodyAnimator.gameObject.GetComponent<Transform>();
			cachedBodyRotation = bodyAnimTransform.localRotation.eulerAngles;
		}

		if (transform.Find("Head"))
		{
			headTransform = transform.Find("Head").GetComponent<Transform>();
			frontBackHead = headTransform.GetComponent<FrontBackHead>();
		}

		base.Start();

		// A value of -1 means no heading was saved. A restored heading is flipped at once, while
		// startHeading is applied without a flip.
		if (cachedHeading != -1)
		{
			heading = cachedHeading;
			flipBody();
		}
		else
		{
			heading = (int)startHeading;
		}
	}

	protected override void DeserialiseTokens(string[] tokens)
	{
		// This assigns the property directly rather than through SetHeading, so no
		// onHeadingChanged event fires. The token order must match GetSerialisedString.
		heading = SerialisationUtility.DeserialiseInt(tokens[0]);
		cachedHeading = SerialisationUtility.DeserialiseInt(tokens[1]);
	}

	public override void GetSerialisedString(System.Text.StringBuilder sb)
	{
		sb.Append(SerialisationUtility.Serialise(heading));
		sb.Append(serialisationSeparator);
		sb.Append(SerialisationUtility.Serialise(cachedHeading));
	}

	public override bool IsSingleInstance { get { return false; } }
}
