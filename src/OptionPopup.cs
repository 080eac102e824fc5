/*
 * Settings popup that pauses the game while it is open and lets the player toggle music and
 * sounds. Awake plays the open sound, sets the title and pauses the game. Each toggle flips the
 * flag on ProgressionManager and then calls SetupIcons, so the icons always mirror the stored
 * flags. OK closes through the animated outro, and the game is unpaused only once the fade-out
 * completes. Credits pushes a popup on top without closing this one.
 */
using UnityEngine;

public class OptionPopup : AnimWindow
{	
	protected override void	Awake ()
	{
		base.Awake();
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_in);
		
		m_Title.text = Singleton<LocalizationManager>.Instance.GetString("ID_Settings_Title");
		Singleton<GameplayManager>.Instance.IsGamePaused = true;

		SetupIcons();
	}
	
	public void OnClick_OK()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);
		CloseWindow();	
	}
	
	public void OnClick_Credits()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.CreditsPopup, 0, null, "Popups", 0);
	}
	
	private WindowID.ID oNextScreen;
	public UILabel	m_Title;
	public UISprite m_Icon_Music;
	public UISprite m_Icon_Sounds;
	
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
	
	public override void OnFadeOutComplete()
	{
		base.OnFadeOutComplete();
		// The unpause waits until the base call has removed the window.
		Singleton<GameplayManager>.Instance.IsGamePaused = false;
	}
	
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
}
