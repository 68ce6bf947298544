// Stand-in for NGUI's UITexture (no NGUI here): a widget showing a texture (render textures included).
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
