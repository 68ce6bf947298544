// Stand-in for NGUI's UIWidget (no NGUI here): holds colour, alpha, depth and size; subclasses add what they draw.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	/// <summary>The alpha part of color, kept between 0 and 1.</summary>
	public float alpha
	{
		get { return color.a; }
		set { color.a = Mathf.Clamp01(value); }
	}
}
