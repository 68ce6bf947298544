using UnityEngine;

public static class SpriteReferenceListExtensions
{
	/// <summary>
	/// The sprite under key on the nearest SpriteReferenceList on or above the object, else the
	/// Resources sprite of that name (null if neither).
	/// </summary>
	public static Sprite GetSpriteFromReferenceList(this GameObject gameObject, string key)
	{
		SpriteReferenceList list = gameObject.GetComponentInParent<SpriteReferenceList>();
		Sprite sprite = list != null ? list.GetSprite(key) : null;
		return sprite != null ? sprite : Resources.Load<Sprite>(key);
	}
}
