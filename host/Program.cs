// The start: plays Unity's part (scene, frame loop, input) and runs the game.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		EngineHost.PersistentDataPath = "userdata";  // saved park, beside where it runs
		EngineHost.Reset();
		Scene.Build();
		var commands = new Commands();
		EngineHost.Frame();  // Main.Start: splash, then the HUD
		Console.Write(commands.Show());
		Commands.Frames(30);
		string line;
		while (!commands.Quit && (line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected && line.Trim().Length > 0)
				Console.WriteLine("> " + line.Trim());
			try
			{
				Console.Write(commands.Run(line));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
		if (!commands.Quit)
			commands.Run("quit");
		return 0;
	}
}
