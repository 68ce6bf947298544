using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sprites kept under keys, such as the items a character can carry.
/// </summary>
public class SpriteReferenceList : MonoBehaviour
{
	[System.Serializable]
	public class SpriteReference
	{
		public string key;
		public Sprite sprite;
	}

	public List<SpriteReference> sprites = new List<SpriteReference>();

	public Sprite GetSprite(string key)
	{
		SpriteReference reference = sprites.Find(s => s.key == key);
		return reference != null ? reference.sprite : null;
	}
}
