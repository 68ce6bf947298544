/// <summary>
/// The states a character's animation controller switches between.
/// </summary>
public enum CharacterAnimationState
{
	Idle,
	Walking,
	Running,
	Talking
}
