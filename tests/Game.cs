// Runs the game as the start joins it: a fresh engine, the example's levels, a save file of its own,
// and the player's typed commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game
{
	public readonly Host Host = new Host { Out = new StringWriter() };
	public static string Prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".txt");

	// keepSave: go on from the save the previous game left (a restart of the app)
	public Game(bool keepSave = false, string screen = null)
	{
		Engine.Reset();
		if (!keepSave) File.Delete(Prefs);
		PlayerPrefs.FilePath = Prefs;
		Levels.Register();
		if (screen != null) Host.Run("screen " + screen);
	}

	public string Log { get { return Host.Out.ToString(); } }

	// Runs typed commands (one a line) and fails on any exception the game threw meanwhile.
	public Game Do(string commands)
	{
		foreach (string line in commands.Split('\n')) Host.Run(line);
		Assert.Empty(Engine.Errors);
		return this;
	}

	// Loading, then the main menu with the first tutorials closed.
	public static Game AtMenu(bool keepSave = false)
	{
		Game g = new Game(keepSave).Do("wait 5");
		while (Top() is TutorialPopup) g.Do("click Click_Quit\nwait 1");
		return g;
	}

	// Play pressed: the HUD is open and the morning runs.
	public static Game Playing()
	{
		Game g = AtMenu().Do("click OnClick_Play\nwait 2");
		while (Top() is TutorialPopup) g.Do("click Click_Quit\nwait 1");
		return g;
	}

	public static Window Top() { return Host.Stack().LastOrDefault(); }
	public static T Open<T>() where T : Window { return Host.Stack().OfType<T>().LastOrDefault(); }
	public static GameObject Find(string name) { return Engine.Objects.First(o => o.name == name); }
}
