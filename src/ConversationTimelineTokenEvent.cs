/*
 * Gives or takes a named token through TokenManager, depending on giveTake.
 */
using UnityEngine;

public class ConversationTimelineTokenEvent : ConversationTimelineEvent
{
    public string token;
    public enum GiveTake    //allows you to give or take a token
    {
        Give,
        Take

    };
    public GiveTake giveTake;

    public override void Execute(string characterName, System.Action<ConversationTimelineEvent> onDoneCallbackEvent)
    {
        // Give and Take are the enum's only values, so exactly one branch runs.
        if (giveTake == GiveTake.Give)
        {
            TokenManager.instance.AddToken(token);
        }
        if (giveTake == GiveTake.Take)
        {
            TokenManager.instance.TakeToken(token);
        }
    }
}
