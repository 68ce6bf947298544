using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Shows one dialogue at a time: each sentence, localised, on the DialogueGUI label for its
/// duration, while the speaker's talk animator plays the sentence's mood and lipsync. A new dialogue
/// interrupts the running one, which still reports done.
/// </summary>
public class DialogueManager : MonoBehaviour
{
	public static DialogueManager instance;

	public const string subtitlesEnabledKey = "SubtitlesEnabled";

	// Found in the scene when left empty.
	public DialogueGUI dialogueGUI;

	// Shows the text in DialogueGUI's large size, at its large offset.
	public bool largeFont;

	// While false, a dialogue holds an input-disable token until it ends, so the player waits for
	// it; read when each dialogue starts.
	public bool DialogueNotPausingGame;

	public bool IsRunningDialouge { get; private set; }

	/// <summary>
	/// Kept in the pref the settings menu writes, off when no preference is stored. Without
	/// subtitles the dialogue still plays for its duration, with an empty label.
	/// </summary>
	public bool SubtitlesEnabled
	{
		get { return PlayerPrefs.GetInt(subtitlesEnabledKey, 0) == 1; }
		set { PlayerPrefs.SetInt(subtitlesEnabledKey, value ? 1 : 0); }
	}

	Character speaker;
	DialogueMood speakerMood;
	Action onDialogueDone;
	TokenCounter.Token inputDisabledToken;
	// Counts dialogues started, so an interrupted dialogue's coroutine knows to stop.
	int dialogueNumber;

	void Awake()
	{
		instance = this;
	}

	public void ShowDialogue(Dialogue dialogue, Character character, Action done)
	{
		Action interruptedDone = null;
		if (IsRunningDialouge)
		{
			interruptedDone = EndDialogue(false);
		}

		IsRunningDialouge = true;
		speaker = character;
		speakerMood = DialogueMood.Neutral;
		onDialogueDone = done;
		dialogueNumber++;

		if (!DialogueNotPausingGame && TouchManager.instance != null)
		{
			inputDisabledToken = TouchManager.instance.disabledTokenCounter.AddToken();
		}

		StartCoroutine(RunDialogue(dialogue, dialogueNumber));

		// The interrupted dialogue's owner hears it ended once the new one is showing.
		if (interruptedDone != null)
		{
			interruptedDone();
		}
	}

	IEnumerator RunDialogue(Dialogue dialogue, int number)
	{
		foreach (Dialogue.Sentence sentence in dialogue.sentences)
		{
			ShowSentence(sentence);
			yield return new WaitForSeconds(sentence.duration);
			if (number != dialogueNumber)
			{
				yield break;
			}
		}

		Action done = EndDialogue(true);
		if (done != null)
		{
			done();
		}
	}

	void ShowSentence(Dialogue.Sentence sentence)
	{
		UILabel label = GetLabel();
		if (label != null)
		{
			label.fontSize = largeFont ? dialogueGUI.largeSize : dialogueGUI.normalSize;
			Vector3 position = label.transform.localPosition;
			position.y = largeFont ? dialogueGUI.largeOffset : dialogueGUI.normalOffset;
			label.transform.localPosition = position;
			label.color = speaker != null ? speaker.dialogueColor : Color.white;
			label.text = SubtitlesEnabled ? Localization.instance.Get(sentence.localisationKey) : string.Empty;
		}

		speakerMood = sentence.mood;
		if (speaker != null)
		{
			// The mood is set inactive first (face state for the mood), then the lipsync plays in it.
			CharacterStateAnimator talkStateAnimator = speaker.talkStateAnimator;
			if (talkStateAnimator != null)
			{
				talkStateAnimator.SetMood(sentence.mood, false);
				talkStateAnimator.PlayLipsyncSequence(null, sentence.duration);
			}
		}
	}

	/// <summary>
	/// Stops the lipsync (leaving the last mood's face), releases the input token and returns the
	/// done callback for the caller to run once the state is clean. The label is cleared only at a
	/// natural end, since an interrupting dialogue writes its own text next.
	/// </summary>
	Action EndDialogue(bool clearLabel)
	{
		IsRunningDialouge = false;

		if (clearLabel)
		{
			UILabel label = GetLabel();
			if (label != null)
			{
				label.text = string.Empty;
			}
		}

		if (speaker != null)
		{
			CharacterStateAnimator talkStateAnimator = speaker.talkStateAnimator;
			if (talkStateAnimator != null)
			{
				talkStateAnimator.SetMood(speakerMood, false);
			}
		}

		if (inputDisabledToken != null)
		{
			if (TouchManager.instance != null)
			{
				TouchManager.instance.disabledTokenCounter.RemoveToken(inputDisabledToken);
			}
			inputDisabledToken = null;
		}

		Action done = onDialogueDone;
		onDialogueDone = null;
		speaker = null;
		return done;
	}

	UILabel GetLabel()
	{
		if (dialogueGUI == null)
		{
			dialogueGUI = FindObjectOfType<DialogueGUI>();
		}
		return dialogueGUI != null ? dialogueGUI.label : null;
	}
}
