/*
 * Pause popup that pauses the game while it is open and offers resume, help, quit and music and
 * sound toggles. Quit does not act at once: it opens a two-button confirm popup on the same
 * display and wires its first button to DoNotQuit and its second to DoQuit. DoNotQuit brings this
 * popup back to the front. DoQuit ends the day, starts this popup's outro and quits the game.
 * Closing by any path unpauses the game once the fade-out completes.
 */
using UnityEngine;

public class PausePopup: AnimWindow 
{
	public UISprite m_Icon_Music;
	public UISprite m_Icon_Sounds;
	public UILabel m_Title;

	
	protected override void	Awake ()
	{
		base.Awake();
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_in);
		
		m_Title.text = Singleton<LocalizationManager>.Instance.GetString("ID_Pause_Title");
		Singleton<GameplayManager>.Instance.IsGamePaused = true;
		
		SetupIcons();
		
		
	}
	
	public void OnClick_Resume()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);
		CloseWindow();	
	}
	
	public void OnClick_Quit()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);
		// The returned index is used to fetch the new popup so that its texts and callbacks can be
		// set; the cast assumes the window for this ID is a TwoButtonPopup.
		uint _windowIndex = Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.TwoButtonPopup, 0, null, "Popups", GetDisplayIndex());
		TwoButtonPopup _window = Singleton<WindowsManager>.Instance.GetWindow(_windowIndex, GetDisplayIndex()) as TwoButtonPopup;
		
		// The two empty strings are passed as the last two arguments of SetInfoPopup.
		_window.SetInfoPopup(Singleton<LocalizationManager>.Instance.GetString("ID_QuitLevel_Title"), Singleton<LocalizationManager>.Instance.GetString("ID_QuitLevel_Message"), string.Empty, string.Empty);
		
		_window.callback_1 = DoNotQuit;
		_window.callback_2 = DoQuit;
	}
	
	public void DoQuit()
	{
		// This has the same effect as setting m_FromHUD to true unconditionally.
		if(MainMenuWindow.m_FromHUD == false) { MainMenuWindow.m_FromHUD = true; }
		TimeManager.Instance.SetLightmap("Morning");
		

		// EndOfDay runs before CloseWindow and QuitGame, so the day is closed before the game
		// quits.
		Singleton<GameplayManager>.Instance.EndOfDay();
		CloseWindow();
		Singleton<GameplayManager>.Instance.QuitGame();
	}
	
	public void DoNotQuit()
	{
		// This re-fronts the pause popup after the confirm popup, so the pause menu is shown
		// again.
		Singleton<WindowsManager>.Instance.PushToFront(WindowID.ID.PausePopup, GetDisplayIndex());
	}

	public void OnClick_Help()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.HelpPopup, 0, null, "Popups", GetDisplayIndex());
	}
	
	public void Click_Music()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);		
		Singleton<ProgressionManager>.Instance.Music_ON = !Singleton<ProgressionManager>.Instance.Music_ON;
		SetupIcons();
	}	
	
	public void Click_Sounds()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);		
		Singleton<ProgressionManager>.Instance.Sounds_ON = !Singleton<ProgressionManager>.Instance.Sounds_ON;
		SetupIcons();
	}	
	
	/// <summary>
	/// The sprite names follow the current ProgressionManager flags, so this is called after each
	/// toggle and from Awake.
	/// </summary>
	private void SetupIcons()
	{
		if(Singleton<ProgressionManager>.Instance.Sounds_ON)
		{
			m_Icon_Sounds.spriteName = "icoSound_ON";
		}
		else
		{
			m_Icon_Sounds.spriteName = "icoSound_OFF";
		}
		
		if(Singleton<ProgressionManager>.Instance.Music_ON)
		{
			m_Icon_Music.spriteName = "icoMusic_ON";
		}
		else
		{
			m_Icon_Music.spriteName = "icoMusic_OFF";
		}
	}
	
	public override void OnFadeOutComplete()
	{
		base.OnFadeOutComplete();
		Singleton<GameplayManager>.Instance.IsGamePaused = false;
	}
}
