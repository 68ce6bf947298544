using UnityEngine;

/// <summary>
/// Finds the scene's characters by name and knows which one the player controls.
/// </summary>
public class CharacterManager : MonoBehaviour
{
	public static CharacterManager instance { get; private set; }

	// The controlled character's object name; switching it hands control to another character.
	public string interactiveCharacterName = "Bertram";

	public Character interactiveCharacter
	{
		get
		{
			return GetCharacter(interactiveCharacterName);
		}
		set
		{
			interactiveCharacterName = value != null ? value.name : string.Empty;
		}
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// The character whose object has this name, or null. Hidden characters are still found, as
	/// hiding only moves them away.
	/// </summary>
	public Character GetCharacter(string characterName)
	{
		if (string.IsNullOrEmpty(characterName))
		{
			return null;
		}
		foreach (Character character in FindObjectsOfType<Character>())
		{
			if (character.name == characterName)
			{
				return character;
			}
		}
		return null;
	}
}
