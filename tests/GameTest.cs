// Base of the tests that run the game: each test gets a fresh save folder (SLOTH_DATA_PATH) and unloads its scene after.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public abstract class GameTest : IDisposable
{
	readonly string dataPath, previousDataPath;

	protected GameTest()
	{
		previousDataPath = Environment.GetEnvironmentVariable("SLOTH_DATA_PATH");
		dataPath = Path.Combine(Path.GetTempPath(), "sloth-" + GetType().Name + "-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		Environment.SetEnvironmentVariable("SLOTH_DATA_PATH", dataPath);
	}

	// The host's scene, loaded and past Game.Init.
	protected static Host StartGame()
	{
		var host = new Host { output = TextWriter.Null };
		Do(host, "wait 2");
		Assert.True(Game.loaded);
		return host;
	}

	// Starts a run (Return on the home menu).
	protected static Host StartRun()
	{
		Host host = StartGame();
		Do(host, "key Return");
		Do(host, "wait 0.5");
		Assert.True(Game.isPlaying);
		return host;
	}

	protected static void Do(Host host, string command)
	{
		string printed = host.Run(command);
		Assert.DoesNotContain("error:", printed);
	}

	public void Dispose()
	{
		if (Scene.current != null)
			Scene.current.Unload();
		Time.timeScale = 1;
		Environment.SetEnvironmentVariable("SLOTH_DATA_PATH", previousDataPath);
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}
