// The game as a player meets it: a fresh host over its own data folder, driven by host commands, with the log kept.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DUI;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public sealed class GameSession : IDisposable
{
	public Host host { get; private set; }
	public readonly string dataPath;
	public readonly List<string> log = new List<string>();

	/// <summary>
	/// Read in the field initializer, so before the constructor changes the culture; Dispose puts
	/// this one back.
	/// </summary>
	readonly CultureInfo culture = CultureInfo.CurrentCulture;
	/// <summary>
	/// Captured before Start overwrites the variable, so Dispose can restore what the process had.
	/// </summary>
	readonly string previousDataPath = Environment.GetEnvironmentVariable("SLOTH_DATA_PATH");

	// Starts the game over a new data folder (or the given one) in that culture and lets it load (home shows at 1.5 s);
	// startWait 0 starts no host (for tests that load their own scene).

	public GameSession(string dataPath = null, int seed = 7, float startWait = 2f, string cultureName = "en-US")
	{
		CultureInfo.CurrentCulture = new CultureInfo(cultureName);
		this.dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "sloth-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(this.dataPath);
		Debug.logged += Keep;
		Start(seed, startWait);
	}

	void Keep(string line) { log.Add(line); }

	void Start(int seed, float startWait)
	{
		// The last host's scene would otherwise still be loaded when the new one starts.
		Scene.current?.Unload();
		// What the last test left in the engine's and the game's statics.
		Time.timeScale = 1f;
		Input.SetMouse(false, Vector3.zero);
		// These setters are non-public, so reflection clears them. If loaded were left true by the
		// last test, the Game.loaded check after the wait would pass without a load.
		foreach (string flag in new[] { "loaded", "isPlaying", "paused" })
			typeof(Game).GetProperty(flag).GetSetMethod(true).Invoke(null, new object[] { false });
		Advertisement.unavailable = false;
		Purchaser.nextPurchasePaid = false;
		UnityEngine.Random.InitState(seed);
		// Set even when startWait is 0, and before the host is made.
		Environment.SetEnvironmentVariable("SLOTH_DATA_PATH", dataPath);
		if (startWait <= 0)
			return;
		host = new Host { output = TextWriter.Null };
		Run("wait " + startWait.ToString(CultureInfo.InvariantCulture));
		Assert.True(Game.loaded);
	}

	// Quits the game (it saves) and starts it again over the same data folder; without quit, as if it was killed.
	public void Restart(bool quit = true)
	{
		if (quit)
			Run("quit");
		// Always seed 7 and a 2 s wait, whatever the constructor was given.
		Start(7, 2f);
	}

	// Runs host commands; a command the host refuses fails the test.
	public string Run(params string[] commands)
	{
		string all = "";
		foreach (string c in commands)
		{
			string printed = host.Run(c);
			// The printed text becomes the failure message.
			Assert.False(printed.Contains("error:"), printed);
			all += printed;
		}
		return all;
	}

	// Answers the message dialog (Yes, No or OK), wherever the game has put it.
	public void Answer(string button)
	{
		Run("click " + PathOf(Game.UI.dialog.transform) + "/" + button, "wait 0.5");
	}

	// Types a report into the settings' report dialog and sends it (settings must be showing).
	public void Report(string text)
	{
		Run("click UI/SettingsMenu/report_button", "wait 0.5", "set UI/InputMenu/Input " + text, "click UI/InputMenu/OK", "wait 0.5");
	}

	public static string PathOf(Transform t)
	{
		string path = t.name;
		for (Transform p = t.parent; p != null; p = p.parent)
			path = p.name + "/" + path;
		return path;
	}

	// The message the dialog shows.
	public string DialogText { get { return Game.UI.dialog.transform.Find("Text").GetComponent<Text>().text; } }

	public string Text(string path) { return host.FindPath(path).GetComponent<Text>().text; }

	/// <summary>
	/// An inactive parent hides a panel whose own hidden flag is false.
	/// </summary>
	public bool Shows(DUIPanel panel) { return !panel.hidden && panel.gameObject.activeInHierarchy; }

	public bool Logged(string part) { return log.Any(l => l.Contains(part)); }

	public void Dispose()
	{
		Debug.logged -= Keep;
		CultureInfo.CurrentCulture = culture;
		Scene.current?.Unload();
		Time.timeScale = 1f;
		Environment.SetEnvironmentVariable("SLOTH_DATA_PATH", previousDataPath);
		// A folder passed in is deleted too. One already gone or still held open does not fail the
		// test.
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}
