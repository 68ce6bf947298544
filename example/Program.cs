// The engine's part for this game: registers a builder for each scene, starts the first one and runs the frame loop on typed commands.
using System;
using System.IO;

public static class Program
{
	public static void Main(string[] args)
	{
		string script = null, start = Scenes.MainMenu;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--script" && i + 1 < args.Length) script = args[++i];
			else start = args[i];
		}
		Scenes.RegisterAll();
		UnityEngine.Host.LoadSceneNow(start);
		UnityEngine.Host.Step();
		TextReader input = script != null ? File.OpenText(script) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			if (!Commands.Run(line)) break;
		}
	}
}
