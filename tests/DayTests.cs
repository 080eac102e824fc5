/*
 * Plays whole game days through the Game driver and checks time handling: the three phases with
 * their between-results popups, sounds and sky materials; the HUD timer's fill and hurry
 * animation; pausing; the return from the background; the results count-up with its house-level
 * bonus; and the house level itself. Each test instance redirects the console to its own
 * StringWriter in the constructor and restores it in Dispose, so Count can tally "[Fabric]
 * PlaySound" lines; xunit creates a new instance for every test. Until and Buy advance time in
 * steps while closing tutorial popups, which would otherwise catch clicks.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DayTests : IDisposable
{
	// the game's log (Fabric events) goes to the console
	readonly TextWriter m_Out = Console.Out;
	readonly StringWriter m_Log = new StringWriter();
	public DayTests() { Console.SetOut(m_Log); }
	public void Dispose() { Console.SetOut(m_Out); }

	/// <summary>
	/// Counts lines that equal line once trimmed, starting at character offset from; passing the
	/// log length taken earlier counts only lines written since then.
	/// </summary>
	int Count(string line, int from = 0) { return m_Log.ToString().Substring(from).Split('\n').Count(l => l.Trim() == line); }
	static GameplayManager GM { get { return Singleton<GameplayManager>.Instance; } }
	/// <summary>
	/// Fails if no HUD is open, because Open returns null.
	/// </summary>
	static TimeDisplay Timer { get { return Game.Open<HUDWindow>().GetComponentsInChildren<TimeDisplay>()[0]; } }
	/// <summary>
	/// Falls back to the main menu's level display when no HUD is open, as at the menu before Play.
	/// </summary>
	static UILabel Level { get { return ((Window)Game.Open<HUDWindow>() ?? Game.Open<MainMenuWindow>()).GetComponentsInChildren<LevelHouseDisplay>()[0].m_LabelLevel; } }

	// Plays on (closing tutorials) until `done`, at most `max` seconds.
	static void Until(Game g, Func<bool> done, int max = 200)
	{
		// With the default max of 200 this gives 600 steps of 0.3 s, which is 180 s of waits on
		// top of the time spent closing tutorials.
		for (int i = 0; i < max * 3; i++)
		{
			while (Game.Top() is TutorialPopup) g.Do("click Click_Quit\nwait 0.5");
			if (done()) break;
			g.Do("wait 0.3");
		}
		// Checked again after the loop, so running out of steps fails the test instead of passing
		// silently.
		Assert.True(done());
	}

	// Buys the first colour of each piece in the colour picker (Sofa_1 and Fridge are free, Stereo 100).
	static void Buy(Game g, params string[] pieces)
	{
		foreach (string p in pieces)
		{
			g.Do("tap " + p + "\nwait 1");
			while (Game.Top() is TutorialPopup) g.Do("click Click_Quit\nwait 1");
			g.Do("click Click_Color00\nwait 1");
		}
	}

	[Fact]
	public void ADayRunsItsThreePhasesToTheResults()
	{
		Game g = Game.Playing();
		TimeManager t = TimeManager.Instance;
		// Index 0 is the morning-to-afternoon change and index 1 the afternoon-to-evening one, for
		// each of these arrays and sky.
		string[] title = { "Morning is over", "Afternoon is over" }, label = { "Afternoon", "Evening" };
		string[] was = { "mi_pl_morning", "mi_pl_noon" }, now = { "mi_pl_noon", "mi_pl_night" };
		Material[] sky = { t.oDayMat, t.oDawnMat };
		for (int i = 0; i < 2; i++)
		{
			// A baseline for this change, so that each phase end must add new interaction-end
			// sounds.
			int reset = Count("[Fabric] PlaySound ui_pl_interaction_end");
			Until(g, () => Game.Top() is ResultBetweenPopup);
			Assert.True(Count("[Fabric] PlaySound ui_pl_interaction_end") > reset);
			Assert.Equal(title[i], Game.Open<ResultBetweenPopup>().m_TitleLabel.text);
			Assert.True(GM.IsGamePaused);
			Assert.True(Game.Find("Time").GetComponent<Animation>().IsPlaying("TimeOUT"));
			g.Do("click OnClick_Resume\nwait 1");
			Assert.False(GM.IsGamePaused);
			Assert.Equal(label[i], Timer.m_LabelPhase.text);
			Assert.False(Fabric.EventManager.Instance.IsEventActive(was[i], null));
			Assert.True(Fabric.EventManager.Instance.IsEventActive(now[i], null));
			Assert.Same(sky[i], t.oBackgroundMat.sharedMaterial);
		}
		Until(g, () => Game.Top() is ResultPopup);
		// One timer sound for each of the three phases.
		Assert.Equal(3, Count("[Fabric] PlaySound ui_pl_timer"));
	}

	[Fact]
	public void TheHudTimerShowsThePartOfThePhaseLeftAndHurries()
	{
		Game g = Game.Playing();
		TimeDisplay d = Timer;
		Assert.Equal("Morning", d.m_LabelPhase.text);
		// Below a fifth of the phase left, the hurry animation has not started yet; at 0.15 it
		// has.
		Until(g, () => d.m_Timer.fillAmount < 0.2f);
		Assert.False(d.m_AnimHurry.isPlaying);
		Until(g, () => d.m_Timer.fillAmount <= 0.15f);
		Assert.True(d.m_AnimHurry.isPlaying);
		Assert.Equal(0, Count("[Fabric] PlaySound ui_pl_timer"));
		Until(g, () => Count("[Fabric] PlaySound ui_pl_timer") == 1);
		// Taking a phase as 90 seconds, the timer sound comes with about 4.5 to 5.1 seconds left.
		Assert.InRange(d.m_Timer.fillAmount, 4.5f / 90, 5.1f / 90);
		Until(g, () => Game.Top() is ResultBetweenPopup);
		g.Do("click OnClick_Resume\nwait 1");
		// Resuming starts the next phase with the timer nearly full and the hurry overlay hidden.
		Assert.InRange(d.m_Timer.fillAmount, 0.9f, 1f);
		Assert.Equal(0, d.m_Hurry.alpha);
	}

	[Fact]
	public void TimeStandsStillWhilePaused()
	{
		Game g = Game.Playing().Do("wait 3\nclick OnClick_Pause\nwait 1");
		float f = Timer.m_Timer.fillAmount;
		g.Do("wait 30");
		Assert.Equal(f, Timer.m_Timer.fillAmount);
		g.Do("click OnClick_Resume\nwait 3");
		// Three seconds of play after the resume take between one and three ninetieths off the
		// fill, so the 30 paused seconds took nothing.
		Assert.InRange(Timer.m_Timer.fillAmount, f - 3f / 90, f - 1f / 90);
	}

	[Fact]
	public void BackFromTheBackgroundTheAmbienceAndMusicPlayAgainEvenAfterAQuit()
	{
		// Pause, quit to the menu, play again, then send the app to the background.
		Game g = Game.Playing().Do("click OnClick_Pause\nwait 1\nclick OnClick_Quit\nwait 1\nclick OnClick_Button2\nwait 3\nclick OnClick_Play\nwait 3");
		// An offset into the log, so that only the lines the background return writes are counted.
		int from = m_Log.ToString().Length;
		g.Do("background");
		// Each ambience and music event starts exactly once, not twice.
		Assert.Equal(1, Count("[Fabric] PlaySound mi_pl_morning", from));
		Assert.Equal(1, Count("[Fabric] PlaySound mu_pl_game01", from));
	}

	[Fact]
	public void ResultsCountUpAndPayTheHouseLevelBonus()
	{
		Game g = Game.AtMenu();
		// 100 coins is exactly the Stereo's price, so the balance is 0 after Buy.
		Singleton<ProgressionManager>.Instance.Coins = 100;
		Buy(g, "Sofa_1", "Fridge", "Stereo");
		g.Do("click OnClick_Play\nwait 2");
		Until(g, () => Game.Find("Safe").GetComponent<SafeBehavior>().CurrentCoin > 0);
		g.Do("drag Char0 -5 -10 38 -10 Safe");
		// Dragging Char0 along this path to the safe collects its 10 coins.
		Until(g, () => GM.m_CoinsCollected == 10);
		g.Do("click OnClick_Win\nwait 0.1");
		ResultPopup r = Game.Open<ResultPopup>();
		Assert.Equal("0", r.m_Coins.text);
		g.Do("wait 3");
		// The count starts at "0" after the win and reaches 11 after three seconds: 10 collected
		// plus a bonus of 1 for house level 2.
		Assert.Equal("11", r.m_Coins.text);
		Assert.Equal("+1", r.m_CoinsBonusLabel.text);
		Assert.Equal("House level 2 bonus", r.m_Label_LevelHouse.text);
		// After the Stereo the balance was 0, so 0 + 11 = 11 ends up in the progression.
		Assert.Equal(11, Singleton<ProgressionManager>.Instance.Coins);
		Assert.Equal("0", r.m_Kisses.text);
		Assert.Equal(1, Count("[Fabric] PlaySound ui_rs_pl_scores"));
		Assert.Equal(1, Count("[Fabric] PlaySound ui_rs_pl_total"));
	}

	[Fact]
	public void ResumeFromTheResultsGoesBackToTheMainMenu()
	{
		Game g = Game.Playing();
		Until(g, () => Game.Top() is ResultBetweenPopup);
		g.Do("click OnClick_Resume\nwait 1\nclick OnClick_Win\nwait 2");
		// The game music is stopped while the final results are shown and plays again back at the
		// menu.
		Assert.False(Fabric.EventManager.Instance.IsEventActive("mu_pl_game01", null));
		g.Do("click OnClick_Resume\nwait 3");
		Assert.IsType<MainMenuWindow>(Game.Top());
		Assert.Null(Game.Open<HUDWindow>());
		Assert.False(GM.IsGameStart);
		Assert.False(GM.IsGamePaused);
		Assert.Same(TimeManager.Instance.oDuskMat, TimeManager.Instance.oBackgroundMat.sharedMaterial);
		Assert.True(Fabric.EventManager.Instance.IsEventActive("mu_pl_game01", null));
	}


	[Fact]
	public void TheHouseLevelFollowsTheFurnitureAdded()
	{
		Game g = Game.AtMenu();
		Singleton<ProgressionManager>.Instance.Coins = 100;
		Buy(g, "Sofa_1", "Fridge");
		// Two pieces keep the house at level 1; the third reaches level 2, which needs +3
		// according to the popup below.
		Assert.Equal("Level 1", Level.text);
		Assert.Equal(0, Count("[Fabric] PlaySound cv_male_levelup"));
		Buy(g, "Stereo");
		Assert.Equal("Level 2", Level.text);
		Assert.Equal(1, Count("[Fabric] PlaySound cv_male_levelup"));
		Assert.Equal(1, Count("[Fabric] PlaySound cv_female_levelup"));
		g.Do("click OnClick_Level\nwait 1");
		HouseLevelPopup p = Game.Open<HouseLevelPopup>();
		Assert.Equal(new[] { "Level 1", "Level 2", "Level 3", "Level 4", "Level 5" }, p.m_LabelLevel.Select(l => l.text));
		Assert.Equal(new[] { "+0", "+3", "+6", "+10", "+15" }, p.m_LabelFurnitureNeeded.Select(l => l.text));
		// Only the frame of the current level is visible, so index 1, which is level 2, has alpha
		// 1.
		Assert.Equal(new[] { 0f, 1, 0, 0, 0 }, p.m_FrameCurrentLevel.Select(f => f.alpha));
		Assert.True(GM.IsGamePaused);
		g.Do("click Click_Quit\nwait 1");
		Assert.False(GM.IsGamePaused);
		// only a rise speaks: not the level read back at the next start, nor a fall
		Game.AtMenu(true);
		Assert.Equal("Level 2", Level.text);
		// Dropping to two pieces lowers the level to 1, and the male level-up count stays at 1.
		Singleton<ProgressionManager>.Instance.FurnitureAdded = 2;
		g.Do("wait 0.1");
		Assert.Equal("Level 1", Level.text);
		Assert.Equal(1, Count("[Fabric] PlaySound cv_male_levelup"));
	}

	[Fact]
	public void NoBonusAtLevelOneAndKissesCount()
	{
		// Dragging Char0 onto Char1 makes a kiss.
		Game g = Game.Playing().Do("drag Char0 Char1");
		Until(g, () => GM.m_KissesMaded == 1);
		g.Do("click OnClick_Win\nwait 3");
		ResultPopup r = Game.Open<ResultPopup>();
		Assert.Equal("1", r.m_Kisses.text);
		// At level one the result is only the collected coin, with both bonus labels empty.
		Assert.Equal("1", r.m_Coins.text);
		Assert.Equal("", r.m_CoinsBonusLabel.text);
		Assert.Equal("", r.m_Label_LevelHouse.text);
		Assert.Equal(GM.m_CoinsCollected, Singleton<ProgressionManager>.Instance.Coins);
	}
}
