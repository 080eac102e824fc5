/*
 * Checks tutorial popups and the help pager through label text, button colliders and the images
 * created under each popup's anchor. Tutorials pause the game while shown and stack one at a time.
 * A second game started with keepSave shows none of them again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	static string Text(Window w, string name) { return w.GetComponentsInChildren<UILabel>().First(l => l.name == name).text; }
	static bool Paused { get { return Singleton<GameplayManager>.Instance.IsGamePaused; } }
	/// <summary>
	/// Finds the first menu button with an action that calls the named handler and reports whether
	/// its collider is enabled.
	/// </summary>
	static bool Enabled(Window w, string handler)
	{
		return w.GetComponentsInChildren<MenuButton>().First(b => b.m_Actions.Exists(a => a.m_Method == handler)).GetComponent<Collider>().enabled;
	}
	/// <summary>
	/// GetComponentsInChildren includes the anchor's own transform, so it is filtered out.
	/// </summary>
	static string[] Images(Transform anchor) { return anchor.GetComponentsInChildren<Transform>().Where(t => t != anchor).Select(t => t.name).ToArray(); }

	[Fact]
	public void EachTutorialShowsOnceEverOneAtATime()
	{
		Game g = new Game().Do("wait 5");
		TutorialPopup tuto = Game.Open<TutorialPopup>();
		Assert.Same(tuto, Game.Top());
		Assert.Single(Host.Stack().OfType<TutorialPopup>());
		Assert.Equal("Welcome!", Text(tuto, "m_Title"));
		Assert.StartsWith("Welcome to your new house", Text(tuto, "m_Message"));
		Assert.Equal(new[] { "Tuto_Hello(Clone)" }, Images(tuto.m_AnchorImg));
		Assert.True(Paused);

		g.Do("click Click_Quit\nwait 1");
		Assert.Equal("How to play", Text(Game.Top(), "m_Title"));
		Assert.True(Paused);
		g.Do("click Click_Quit\nwait 1");
		Assert.IsType<MainMenuWindow>(Game.Top());
		Assert.False(Paused);

		g.Do("click OnClick_Play\nwait 2");
		Assert.Equal("A new day", Text(Game.Top(), "m_Title"));
		g.Do("click Click_Quit\nwait 1\nclick OnClick_Pause\nwait 1\nclick OnClick_Quit\nwait 1\nclick OnClick_Button2\nwait 3");
		Assert.IsType<MainMenuWindow>(Game.Top());

		// keepSave reloads the first game's progress, so tutorials already seen do not come back.
		g = new Game(keepSave: true).Do("wait 5\nclick OnClick_Play\nwait 2");
		Assert.IsType<HUDWindow>(Game.Top());
		Assert.Empty(Host.Stack().OfType<TutorialPopup>());
	}

	[Fact]
	public void HelpPagesThroughTheHelpTutorials()
	{
		Game g = Game.AtMenu().Do("click OnClick_Help\nwait 1");
		HelpPopup help = Game.Open<HelpPopup>();
		Assert.True(Paused);
		Assert.Equal("Help", Text(help, "m_PopupTitle"));
		Assert.Equal("1 / 6", Text(help, "m_Pos"));
		Assert.Equal("How to play", Text(help, "m_Title"));
		Assert.False(Enabled(help, "Click_Back"));
		Assert.True(Enabled(help, "Click_Next"));
		// Five Next clicks move from page 1 to page 6 of 6, where Next turns off; the short wait
		// lets the page's image change.
		for (int i = 0; i < 5; i++) g.Do("click Click_Next");
		g.Do("wait 0.1");
		Assert.Equal("6 / 6", Text(help, "m_Pos"));
		Assert.Equal("Upgrades", Text(help, "m_Title"));
		Assert.Equal(new[] { "Tuto_Can_Upgrade(Clone)" }, Images(help.m_AnchorImg));
		Assert.False(Enabled(help, "Click_Next"));
		// Going back to page 5 enables both Back and Next.
		g.Do("click Click_Back\nwait 0.1");
		Assert.Equal("5 / 6", Text(help, "m_Pos"));
		Assert.Equal(new[] { "Tuto_First_Time_Tap_New_Item(Clone)" }, Images(help.m_AnchorImg));
		Assert.True(Enabled(help, "Click_Back") && Enabled(help, "Click_Next"));
		g.Do("click Click_Quit\nwait 1");
		Assert.Null(Game.Open<HelpPopup>());
		Assert.False(Paused);
	}

}
