/// <summary>
/// The build's version, shown in the settings menu.
/// </summary>
public static class CurrentVersionNumber
{
	public const string version = "1.0.0";
}
