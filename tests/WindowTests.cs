/*
 * Checks window flow and lifecycle. Each Window runs a private state machine, read by reflection,
 * that the tests see move through states 1, 2 and 3 as it enters, idles and leaves. Back and click
 * commands act on the top of the host stack. Other tests cover the quit confirmations, the pause
 * and options popups, credits scrolling and the small layouts chosen from the screen setting.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class WindowTests
{
	/// <summary>
	/// Reads Window's non-public m_SM field by reflection and returns its current state number.
	/// </summary>
	static int State(Window w) { return ((StateMachine)typeof(Window).GetField("m_SM", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(w)).CurrentState; }
	static bool Paused { get { return Singleton<GameplayManager>.Instance.IsGamePaused; } }
	static ProgressionManager PM { get { return Singleton<ProgressionManager>.Instance; } }
	/// <summary>
	/// Takes the line starting with "day:" from the host's text dump; First throws if there is
	/// none.
	/// </summary>
	static string Day() { return Host.Show().Split('\n').First(l => l.StartsWith("day:")); }

	[Fact]
	public void PlayOpensTheHudUnderTheTutorialAndStartsTheMorning()
	{
		Game g = Game.AtMenu().Do("click OnClick_Play");
		MainMenuWindow m = Game.Open<MainMenuWindow>();
		// Play starts MenuOUT in the menu's third animation while the other two are still; a tenth
		// of a second later, the HUD plays TimeIN in the same slot.
		Assert.True(m.m_Anims[2].IsPlaying("MenuOUT") && !m.m_Anims[0].isPlaying && !m.m_Anims[1].isPlaying);
		g.Do("wait 0.1");
		HUDWindow h = Game.Open<HUDWindow>();
		Assert.True(h.m_Anims[2].IsPlaying("TimeIN") && !h.m_Anims[0].isPlaying && !h.m_Anims[1].isPlaying);
		g.Do("wait 2");
		// The tutorial popup ends up stacked above the HUD.
		Assert.Equal(new[] { "HUDWindow", "TutorialPopup" }, Host.Stack().Select(w => w.GetType().Name));
		Assert.StartsWith("day: morning", Day());
	}


	[Fact]
	public void BackAtTheMenuAsksToQuitAndTheFirstAnswerCounts()
	{
		Game g = Game.AtMenu().Do("back\nwait 1");
		TwoButtonPopup p = Assert.IsType<TwoButtonPopup>(Game.Top());
		Assert.Equal(new[] { "Quit", "Do you want to quit the game?", "No", "Yes" }, new[] { p.m_Title, p.m_Message, p.m_LabelButton1, p.m_LabelButton2 }.Select(l => l.text));
		// No closes the popup, so the Yes click that follows reaches nothing and no quit is
		// requested.
		g.Do("click OnClick_Button1\nclick OnClick_Button2\nwait 1");
		Assert.False(Engine.QuitRequested);
		Assert.IsType<MainMenuWindow>(Game.Top());
		g.Do("back\nwait 1\nclick OnClick_Button2");
		// A quit is only requested a second after Yes is clicked, not on the click itself.
		Assert.False(Engine.QuitRequested);
		g.Do("wait 1");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void OptionsPauseFlipTheSoundsAndOpenTheCredits()
	{
		Game g = Game.AtMenu().Do("click OnClick_Option\nwait 1\nclick Click_Music\nclick Click_Sounds");
		OptionPopup o = Game.Open<OptionPopup>();
		Assert.True(Paused);
		Assert.False(PM.Music_ON || PM.Sounds_ON);
		Assert.Equal("icoMusic_OFF icoSound_OFF", o.m_Icon_Music.spriteName + " " + o.m_Icon_Sounds.spriteName);
		g.Do("click Click_Music");
		Assert.True(PM.Music_ON);
		Assert.Equal("icoMusic_ON", o.m_Icon_Music.spriteName);
		// Credits open above options; quitting the credits returns to options, still paused, and
		// OK then closes options and unpauses a second later.
		g.Do("click OnClick_Credits");
		Assert.IsType<CreditsPopup>(Game.Top());
		g.Do("wait 1\nclick Click_Quit\nwait 1\nclick OnClick_OK");
		Assert.Same(o, Game.Top());
		Assert.True(Paused);
		g.Do("wait 1");
		Assert.IsType<MainMenuWindow>(Game.Top());
		Assert.False(Paused);
	}

	[Fact]
	public void CreditsShowTheirTextsAndScrollWhileIdle()
	{
		Game g = Game.AtMenu().Do("click OnClick_Option\nwait 1\nclick OnClick_Credits");
		CreditsPopup c = Game.Open<CreditsPopup>();
		Assert.Equal("Team member\nTeam member", c.m_Label_Valnorex_QA_Names.text);
		Assert.Equal("Programming", c.m_Label_Valnorex_Prog.text);
		// The credits start at y -400, then move up 2 units for each 0.04 second step, with Thanks
		// also rising; 14 seconds at that rate is 700 units, inside the allowed bound of y + 800.
		Assert.Equal(-400, c.m_Credits.localPosition.y);
		g.Do("wait 1");
		float y = c.m_Credits.localPosition.y, t = Game.Find("Thanks").transform.localPosition.y;
		g.Do("wait 0.04");
		Assert.Equal(y + 2, c.m_Credits.localPosition.y);
		Assert.True(Game.Find("Thanks").transform.localPosition.y > t);
		g.Do("wait 14");
		Assert.InRange(c.m_Credits.localPosition.y, -400, y + 800);
	}

	[Fact]
	public void PauseResumesAndKeepsPlayPausedUnderHelp()
	{
		// Two Pause clicks in one step still leave a single pause popup.
		Game g = Game.Playing().Do("click OnClick_Pause\nclick OnClick_Pause\nwait 1");
		PausePopup p = Assert.IsType<PausePopup>(Game.Top());
		Assert.Single(Host.Stack().OfType<PausePopup>());
		Assert.Equal("Pause", p.m_Title.text);
		g.Do("click Click_Sounds");
		Assert.Equal("icoSound_OFF", p.m_Icon_Sounds.spriteName);
		Assert.False(PM.Sounds_ON);
		g.Do("click OnClick_Help\nwait 1");
		Assert.IsType<HelpPopup>(Game.Top());
		// Back from help returns to the same pause popup, with play still paused.
		g.Do("back\nwait 1");
		Assert.Same(p, Game.Top());
		Assert.True(Paused);
		g.Do("click OnClick_Resume\nwait 1");
		Assert.IsType<HUDWindow>(Game.Top());
		Assert.False(Paused);
	}

	[Fact]
	public void PauseQuitAsksThenEndsTheDayBackToTheMenuKeepingTheCoins()
	{
		// Dragging Char0 earns one coin, which is kept after ending the day.
		Game g = Game.Playing().Do("drag Char0 3 0\nwait 1");
		while (Game.Top() is TutorialPopup) g.Do("click Click_Quit\nwait 1");
		Assert.Equal(1, PM.Coins);
		g.Do("click OnClick_Pause\nwait 1\nclick OnClick_Quit\nwait 1");
		TwoButtonPopup q = Assert.IsType<TwoButtonPopup>(Game.Top());
		Assert.Equal("Do you want to end this day and go back to the menu?", q.m_Message.text);
		g.Do("click OnClick_Button1\nwait 1");
		Assert.IsType<PausePopup>(Game.Top());
		g.Do("click OnClick_Quit\nwait 1\nclick OnClick_Button2");
		// Polls up to 150 steps of 0.04 seconds, about 6 seconds, for the menu, then takes one
		// more step so that MenuIN has begun.
		for (int i = 0; i < 150 && Game.Open<MainMenuWindow>() == null; i++) g.Do("wait 0.04");
		g.Do("wait 0.04");
		MainMenuWindow m = Game.Open<MainMenuWindow>();
		Assert.True(m.m_Anims[2].IsPlaying("MenuIN") && !m.m_Anims[0].isPlaying && !m.m_Anims[1].isPlaying);
		g.Do("wait 2");
		Assert.Equal(new Window[] { m }, Host.Stack());
		// CurrentPhase -1 and "day: not started" both mark that no day is running.
		Assert.Equal(-1, TimeManager.Instance.CurrentPhase);
		Assert.StartsWith("day: not started;", Day());
		Assert.Equal(1, PM.Coins);
	}

	[Fact]
	public void WindowsRunIntroIdleOutroAndBackWaitsForIdle()
	{
		Game g = new Game().Do("wait 5");
		MainMenuWindow m = Game.Open<MainMenuWindow>();
		Assert.Equal(1, State(m));
		Assert.True(m.m_Anims.All(a => a.isPlaying));
		g.Do("wait 1");
		Assert.Equal(2, State(m));
		// Back pressed during the options intro (state 1) is ignored; once idle, back starts the
		// outro, the popup stays on top while it plays and is destroyed within half a second,
		// which Unity's == reports as null.
		g = Game.AtMenu().Do("click OnClick_Option\nback");
		OptionPopup o = Game.Open<OptionPopup>();
		Assert.Equal(1, State(o));
		g.Do("wait 0.5");
		Assert.Equal(2, State(o));
		g.Do("back");
		Assert.Equal(3, State(o));
		Assert.Same(o, Game.Top());
		g.Do("wait 0.5");
		Assert.True(o == null);
		Assert.IsType<MainMenuWindow>(Game.Top());
	}

	[Fact]
	public void BackInPlayOpensPauseAndClosesIt()
	{
		Game g = Game.Playing().Do("back\nwait 1");
		Assert.IsType<PausePopup>(Game.Top());
		Assert.True(Paused);
		g.Do("back\nwait 1");
		Assert.IsType<HUDWindow>(Game.Top());
		Assert.False(Paused);
	}

	[Fact]
	public void ColourPickerHidesTheMenuPartsAndTakesBackAsOK()
	{
		// Tapping furniture from the menu plays LevelOUT and MenuOUT; back closes the picker and
		// plays LevelIN and MenuIN.
		Game g = Game.AtMenu().Do("tap Stereo\nwait 0.1");
		Assert.IsType<ColorPickerWindow>(Game.Top());
		MainMenuWindow m = Game.Open<MainMenuWindow>();
		Assert.True(m.m_Anims[1].IsPlaying("LevelOUT") && m.m_Anims[2].IsPlaying("MenuOUT") && !m.m_Anims[0].isPlaying);
		g.Do("wait 1");
		while (Game.Top() is TutorialPopup) g.Do("click Click_Quit\nwait 1");
		g.Do("back\nwait 0.1");
		Assert.True(m.m_Anims[1].IsPlaying("LevelIN") && m.m_Anims[2].IsPlaying("MenuIN"));
		g.Do("wait 1");
		Assert.Same(m, Game.Top());
	}

	[Fact]
	public void LittleDevicesGetTheSmallLayouts()
	{
		// A setting ending in 320 sets ApplicationManager.m_LittleDevice and one ending in 96 does
		// not; the little option popup uses font 12 instead of 16, icon width 60 instead of 100,
		// buttons scaled by 1.25 and an anchor offset of -20.
		foreach (string s in new[] { "1280 720 320", "1280 720 96" })
		{
			Game g = new Game(screen: s).Do("wait 5");
			while (Game.Top() is TutorialPopup) g.Do("click Click_Quit\nwait 1");
			g.Do("click OnClick_Option\nwait 1");
			OptionPopup o = Game.Open<OptionPopup>();
			bool little = s.EndsWith("320");
			Assert.Equal(little, ApplicationManager.m_LittleDevice);
			Assert.Equal(little ? 12 : 16, o.m_Title.fontSize);
			Assert.Equal(little ? 60 : 100, o.m_Icon_Music.width);
			Assert.Equal(little ? 1.25f : 1f, o.GetComponentsInChildren<MenuButton>()[0].transform.localScale.x);
			Assert.Equal(little ? -20 : 0, o.GetComponentsInChildren<UIAnchor>()[0].pixelOffset.y);
		}
	}
}
