// Stand-in for NGUI's UIPanel (no NGUI here): holds the alpha and draw depth of the widgets under it.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int depth = 0;
	[SerializeField] float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
