/*
 * Checks the loading screen, music and sound events, the sound options and localized text against
 * a running game. Sound state is read in two ways. On asks the Fabric event manager whether an
 * event is active right now. Heard captures what was printed to the console during a batch of
 * commands, so the tests can check the order and count of play and stop lines. The text tests scan
 * the project's sources for localization ids and change the UI culture to check the language
 * fallback.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SoundTextTests
{
	static bool On(string ev, GameObject parent = null) { return Fabric.EventManager.Instance.IsEventActive(ev, parent); }
	static string Label(Window w, string name) { return w.GetComponentsInChildren<UILabel>().First(l => l.name == name).text; }
	static float CamZ() { return Game.Find("WorldCamera").transform.position.z; }
	// What the game printed (Fabric's lines go to the console) while the commands ran.
	static string Heard(Game g, string commands)
	{
		// Console.Out is swapped for a StringWriter only while the commands run and is restored in
		// finally, so a failing command does not leave later output captured.
		TextWriter was = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { g.Do(commands); }
		finally { Console.SetOut(was); }
		return w.ToString();
	}

	[Fact]
	public void LoadingScreenThenIntroMusicAndMorning()
	{
		// The intro music only starts after loading; the camera then starts well back (z below -5)
		// and reaches 0 within two more seconds, checked to 2 decimal places.
		Game g = new Game().Do("wait 1");
		Assert.Equal("Loading...", Label(Game.Top(), "m_LoadingLabel"));
		Assert.False(On("mu_pl_game01"));
		g.Do("wait 4");
		Assert.Null(Game.Open<LoadingWindow>());
		Assert.True(On("mu_pl_game01") && On("mi_pl_morning"));
		Assert.True(CamZ() < -5);
		g.Do("wait 2");
		Assert.Equal(0, CamZ(), 2);
	}

	[Fact]
	public void SoundsAndMusicFollowTheOptions()
	{
		Game g = Game.Playing().Do("wait 20");
		while (Game.Top() is TutorialPopup) g.Do("click Click_Quit\nwait 1");
		// Dragging Char0 along a path onto the safe plays the pickup sound and starts the safe's
		// event on the safe object.
		string heard = Heard(g, "drag Char0 -5 12 38 12 Safe\nwait 8");
		Assert.Contains("[Fabric] PlaySound ui_pl_char_pickup", heard);
		Assert.True(On("io_pl_safe", Game.Find("Safe")));

		// Turning sounds off stops the safe and morning events; turning music off then only stops
		// the music and plays nothing, even when the game goes to the background.
		heard = Heard(g, "click OnClick_Pause\nwait 1\nclick Click_Sounds");
		Assert.Contains("[Fabric] StopSound io_pl_safe", heard);
		Assert.False(On("io_pl_safe") || On("mi_pl_morning"));
		heard = Heard(g, "click Click_Music\nbackground");
		Assert.DoesNotContain("PlaySound", heard);
		Assert.Contains("[Fabric] StopSound mu_pl_game01", heard);
		Assert.False(On("mu_pl_game01"));

		// Turning both back on restarts the music and the morning event, and both saved flags end
		// up on.
		g.Do("click Click_Music\nclick Click_Sounds\nwait 1");
		Assert.True(On("mu_pl_game01") && On("mi_pl_morning"));
		g.Do("click OnClick_Resume\nwait 1");
		Assert.True(Singleton<ProgressionManager>.Instance.Music_ON && Singleton<ProgressionManager>.Instance.Sounds_ON);
	}

	[Fact]
	public void QuitToTheMenuStopsThenRestartsTheMorning()
	{
		Game g = Game.Playing();
		Assert.True(On("mi_pl_morning"));
		string heard = Heard(g, "click OnClick_Pause\nwait 1\nclick OnClick_Quit\nwait 1\nclick OnClick_Button2\nwait 3");
		Assert.NotNull(Game.Open<MainMenuWindow>());
		// When quitting to the menu, the morning event must be stopped before it is played again,
		// and played exactly once.
		int stop = heard.IndexOf("StopSound mi_pl_morning");
		Assert.True(stop >= 0 && stop < heard.IndexOf("PlaySound mi_pl_morning"));
		Assert.Single(Regex.Matches(heard, "PlaySound mi_pl_morning"));
		Assert.True(On("mi_pl_morning"));
	}

	[Fact]
	public void EveryTextTheGameAsksForIsShipped()
	{
		Game g = Game.AtMenu();
		MainMenuWindow menu = Game.Open<MainMenuWindow>();
		Assert.Equal("Level 1", Label(menu, "m_LabelLevel"));
		Assert.Equal("Title_English", menu.GetComponentsInChildren<UISprite>().First(s => s.name == "mSprite").spriteName);
		Assert.Contains(menu.GetComponentsInChildren<UILabel>(), l => l.text == "Play");
		g.Do("click OnClick_Level\nwait 1");
		Assert.Equal(new[] { "Level 1", "Level 2", "Level 3", "Level 4", "Level 5" },
			((HouseLevelPopup)Game.Top()).m_LabelLevel.Select(l => l.text));

		DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory);
		while (!File.Exists(Path.Combine(d.FullName, "src", "Game.csproj"))) d = d.Parent;
		// Collects each distinct quoted literal that starts with ID_ or id_ in the .cs files of
		// src and example; the last character may not be an underscore, so literals ending in one,
		// such as "ID_Shop_", are not taken as ids.
		string[] ids = new[] { "src", "example" }.SelectMany(p => Directory.GetFiles(Path.Combine(d.FullName, p), "*.cs"))
			.SelectMany(f => Regex.Matches(File.ReadAllText(f), "\"((?:ID|id)_\\w*[^_\"])\"").Select(m => m.Groups[1].Value)).Distinct().ToArray();
		// Guards against a scan that finds nothing, which would let the next check pass trivially.
		Assert.True(ids.Length > 50);
		LocalizationManager loc = Singleton<LocalizationManager>.Instance;
		// GetString giving back the id itself marks a missing text.
		Assert.DoesNotContain(ids, id => loc.GetString(id) == id);
		Assert.DoesNotContain(Singleton<TutorialManager>.Instance.m_ListTutos, t => t.Title.StartsWith("ID_") || t.Message.StartsWith("ID_"));
	}

	[Fact]
	public void LanguageFollowsTheSystemAndFallsBackToEnglish()
	{
		CultureInfo was = CultureInfo.CurrentUICulture;
		try
		{
			// With a French UI culture and no French table, the game falls back to English; once a
			// French table is registered before the first wait, the loading label, the formatted
			// level label and the title sprite follow it.
			CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
			new Game().Do("wait 1");
			Assert.Equal("Loading...", Label(Game.Top(), "m_LoadingLabel"));
			Assert.Equal("English", Singleton<LocalizationManager>.Instance.GetLanguage());

			Game g = new Game();
			Resources.Register("Localization/French", new TextAsset("ID_Loading_Title=Chargement\nID_MainMenu_LevelHouse=Niveau {0}"));
			g.Do("wait 1");
			Assert.Equal("Chargement", Label(Game.Top(), "m_LoadingLabel"));
			g.Do("wait 5");
			MainMenuWindow menu = Game.Open<MainMenuWindow>();
			Assert.Equal("Niveau 1", Label(menu, "m_LabelLevel"));
			Assert.Equal("Title_French", menu.GetComponentsInChildren<UISprite>().First(s => s.name == "mSprite").spriteName);
		}
		finally { CultureInfo.CurrentUICulture = was; }
	}
}
