// Stand-in for NGUI's UI2DSprite (no NGUI here): a widget showing a Unity Sprite.
using UnityEngine;

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;

	/// <summary>Sizes the widget to the sprite's pixel rectangle.</summary>
	public void MakePixelPerfect()
	{
		if (sprite2D == null) return;
		Rect r = sprite2D.rect;
		width = Mathf.RoundToInt(r.width);
		height = Mathf.RoundToInt(r.height);
	}
}
