// TEMPORARY (inventory branch only): the story helper declares this in Scenes.Story.cs; delete at merge.
public static partial class Scenes
{
	static partial void AddInventory();
}
