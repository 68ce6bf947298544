/// <summary>
/// Mood of a spoken sentence; its name picks the face state ("Passive{Mood}_E|W"), the lipsync mouth
/// set and the body clips. The order matches TalkStateAnimator.startMood.
/// </summary>
public enum DialogueMood
{
	Neutral = 0,
	Thinking = 1,
	Happy = 2,
	Excited = 3,
	Intrigued = 4,
	Relieved = 5,
	Sad = 6,
	Confused = 7,
	Scared = 8,
	Suspicious = 9,
	Angry = 10
}
