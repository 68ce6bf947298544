using System.Linq;
using UnityEngine;
using Xunit;
public class FrontEndTests
{
	[Fact]
	public void Dbg()
	{
		Host.Reset(); PlayerPrefs.DeleteAll(); Scenes.RegisterAll(); Host.LoadSceneNow(Scenes.MainMenu); Host.Step();
		Commands.Run("click UI/LocalizationPanel/OpenButton");
		var go = Commands.Find("UI/LocalizationPanel/Selection/Grid/German");
		try { go.GetComponent<LocalizationSelectLanguageButton>().OnClicked(); } catch (System.Exception e) { System.IO.File.WriteAllText("/tmp/dbg/e.txt", e.ToString()); }
	}
}
