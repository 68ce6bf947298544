using UnityEngine;
using System;

[Serializable]
public class DialogueStoryEvent : StoryEvent {

	// characterName is serialised after being seen, but the character can be used to load the name instead
	[HideInInspector]
	public string characterName = "Bertram";
	public Character character;
	public Dialogue dialogue;
	
	public bool canBeInterupted = true;
	public enum PostInterruptBehaviourOption { Continue, RewindToPreviousEvent, Rewind }
	public PostInterruptBehaviourOption postInterruptBehaviour;

	public Action onEventEnd;

	bool didInterruptDialogue;
    public override string description
    {
        get
        {
			if(character != null) {
				characterName = character.name.ToString();
			}

			if(dialogue != null && dialogue.sentences.Count > 0) {
				return characterName + " \"" + dialogue.sentences[0].localisationKey + "\"";
			}
			return characterName;
        }
    }

	public override void OnFastForward() {
		EndEvent();
	}

	/// <summary>
	/// Looks the character up by name (the assigned character's, when set); an unknown name logs an
	/// error and ends the event.
	/// </summary>
	public override void OnEventEnter() {
		if (this.character != null) {
			characterName = this.character.name;
		}
		Character character = CharacterManager.instance.GetCharacter(characterName);

		action = new SpeakCharacterAction(character, dialogue);
		action.onDoneEvent += EndEvent;

		// Whether another dialogue was already running decides the post-interrupt branch in
		// EndEvent.
		if (DialogueManager.instance.IsRunningDialouge == true) {
			didInterruptDialogue = true;
		} else {
			didInterruptDialogue = false;
		}

		if (!canBeInterupted) {
			// Tell d-manager to not pause game on dialogue for this dialogue. (DO NOT USE SETTINGS to imitate this)
			DialogueManager.instance.DialogueNotPausingGame = true;
		}

		if (character == null) {
			Debug.LogError("DialogueStoryEvent \"" + name + "\": no character named " + characterName);
			EndEvent();
			return;
		}

		// EndEvent runs when the speak action reports done. A character busy with an action that
		// can't be interrupted speaks once it is free (OnEventUpdate tries again).
		waitingToSpeak = !character.stateMachine.RunAction(action);
	}

	SpeakCharacterAction action;
	bool waitingToSpeak;

	public override void OnEventUpdate() {
		if (waitingToSpeak) {
			waitingToSpeak = !CharacterManager.instance.GetCharacter(characterName).stateMachine.RunAction(action);
		}
	}

	/// <summary>
	/// Restores dialogue pausing before anything else, since the handlers below may start new
	/// dialogue.
	/// </summary>
	private void EndEvent() {
		if (!canBeInterupted) {
			// Tell d-manager to pause game on dialogue again after this dialogue
			DialogueManager.instance.DialogueNotPausingGame = false;
		}

		// A listener, such as a conditional dialogue, takes over ending and the manager is not
		// called directly.
		if (onEventEnd != null) {
			onEventEnd.Invoke();
		} else if (didInterruptDialogue) {
			switch (postInterruptBehaviour) {
				case PostInterruptBehaviourOption.Continue:
					manager.EndCurrentEvent(this);
					break;
				case PostInterruptBehaviourOption.RewindToPreviousEvent:
					manager.GoToPreviousEvent(this);
					break;
				case PostInterruptBehaviourOption.Rewind:
					manager.Rewind(this);
					break;
			}
		}
		else {
			manager.EndCurrentEvent(this);
		}
	}
}
