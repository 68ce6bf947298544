// The scenes of the game as the engine would load them: each area registers its builders with Host.RegisterScene in its own Scenes.*.cs file.
public static partial class Scenes
{
	public const string MainMenu = "MainMenu";
	public const string PrologueTitleCard = "PrologueTitleCard";
	public const string Credits = "CreditsMenu_Episode2";
	public const string Story = "StoryScene";
	public const string Chase = "ChaseScene";
	public const string MeatTableMainMenu = "MeatTableMainMenu";
	public const string MeatTable = "MeatTableScene";

	public static void RegisterAll()
	{
		RegisterFrontEnd();
		RegisterStory();
		RegisterChase();
		RegisterMeatTable();
	}

	static partial void RegisterFrontEnd();
	static partial void RegisterStory();
	static partial void RegisterChase();
	static partial void RegisterMeatTable();
}
