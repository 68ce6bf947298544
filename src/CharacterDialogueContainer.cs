using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A character's lines grouped by category; each request speaks the category's next line, going
/// round in order.
/// </summary>
public class CharacterDialogueContainer : MonoBehaviour
{
	[System.Serializable]
	public class DialogueCategory
	{
		public string name;
		public List<Dialogue> dialogues = new List<Dialogue>();
		[HideInInspector]
		public int next;
	}

	// The speaker when this object is no Character itself.
	public string characterName;
	public List<DialogueCategory> categories = new List<DialogueCategory>();

	public void RunSequentialDialogue(string categoryName)
	{
		DialogueCategory category = categories.Find(c => c.name == categoryName);
		if (category == null || category.dialogues.Count == 0)
		{
			Debug.LogWarning(name + " has no dialogue in category " + categoryName);
			return;
		}
		Dialogue dialogue = category.dialogues[category.next % category.dialogues.Count];
		category.next = (category.next + 1) % category.dialogues.Count;

		Character character = GetComponent<Character>();
		if (character == null && CharacterManager.instance != null)
		{
			character = CharacterManager.instance.GetCharacter(characterName);
		}
		DialogueManager.instance.ShowDialogue(dialogue, character, null);
	}
}
