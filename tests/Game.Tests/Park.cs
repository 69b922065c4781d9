// Test support: each test plays a fresh park through the host's own scene and commands.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Park
{
	/// <summary>A new park: empty userdata, fresh contexts, the host's scene, the first frames run.</summary>
	public static Commands New()
	{
		EngineHost.Quit();  // the park before saves to its own userdata, not the new one
		EngineHost.Reset();
		EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "park-" + Guid.NewGuid().ToString("N"));
		return Restart();
	}

	/// <summary>Quits the running park (it saves) and starts the game again on the same userdata.</summary>
	public static Commands Restart()
	{
		EngineHost.Quit();
		EngineHost.Reset();
		// A new run of the program starts without the old scene's UI bindings (the game's UIBind is a static singleton).
		typeof(UIBind).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Contexts.sharedInstance = new Contexts();
		Scene.Build();
		Commands.Frames(60);
		return new Commands();
	}

	public static GameEntity Player => Contexts.sharedInstance.game.playerEntity;
}
