/*
 * Hands its conversation to the timeline manager and ends the story event when the timeline calls
 * back; a null conversation leaves the event running.
 */
using UnityEngine;
/// <summary>
/// Story event that runs a timeline conversation
/// </summary>
public class ConversationStoryEvent : StoryEvent {

	public Conversation conversation;

	public override string description
	{
		get
		{
			return conversation.name;
		}
	}

	public override void OnEventEnter()
	{
		if(conversation != null)
		{
			ConversationTimelineManager.instance.RunConversation(conversation, OnDialogueEnded);
		}
	}

	/// <summary>
	/// Does nothing, so fast-forward never ends this event.
	/// </summary>
	public override void OnFastForward()
	{
		
	}

	private void OnDialogueEnded()
	{
		manager.EndCurrentEvent(this);
	}
}
