/*
 * Main menu screen. It plays a morning sound and opens tutorials, offers option, help and quit
 * popups, and on Play closes itself to start the game. Closing spans several outro frames. Once
 * the out animation stops, it pushes the HUD and starts the day if the game has not started; on
 * the next frame it completes the fade-out.
 */
using UnityEngine;

public class MainMenuWindow : SpecialAnimWindow
{
	public UILabel		m_Debug;

	public static bool m_FromHUD = false;

	private WindowID.ID	oNextScreen;
	private string oNextScene;

	private static MainMenuWindow m_Instance;

	private bool	m_NeedClose = false;

	private bool	m_HUD_Active = true;

	public static MainMenuWindow Instance
	{
		get
		{
			return m_Instance;
		}
	}

	protected override void Awake()
	{
		m_AnimINType = TYPE.All;

		// m_FromHUD is used only once. When it is set, the intro uses Keep_Coins_Level instead of
		// All, and the flag is cleared for the next opening.
		if(m_FromHUD)
		{
			m_FromHUD = false;
			m_AnimINType = TYPE.Keep_Coins_Level;
		}
		m_AnimOUTType = TYPE.Keep_Coins_Level;

		base.Awake();
		
		m_Instance = this;
	}

	protected override void Start()
	{
		base.Start ();

		// The sound is skipped while it is already playing, so it is not started a second time.
		if(!Singleton<FabricManager>.Instance.IsAudioPlaying(FabricManagerID.SoundEvent.mi_pl_morning)){
			Singleton<FabricManager>.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.mi_pl_morning );
		}

		Singleton<TutorialManager>.Instance.OpenTutorial(TutorialManager.TUTORIAL_ID.Hello);
		Singleton<TutorialManager>.Instance.OpenTutorial(TutorialManager.TUTORIAL_ID.FirstPlay);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy ();
		
		m_Instance = null;
	}

	public override bool OnBackButton()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );
		
		Singleton<FabricManager>.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_poppup_in );
		// The returned id is used to fetch the popup and fill in the localized quit texts. The
		// second callback quits the application; the first is null.
		uint _windowID = Singleton<WindowsManager>.Instance.PushWindow( WindowID.ID.TwoButtonPopup, 0, null, "Popups", GetDisplayIndex());
		
		TwoButtonPopup _window = Singleton<WindowsManager>.Instance.GetWindow(_windowID, GetDisplayIndex()) as TwoButtonPopup;
		_window.SetInfoPopup( Singleton<LocalizationManager>.Instance.GetString("ID_QuitGame_Title"), 
		                      Singleton<LocalizationManager>.Instance.GetString("ID_QuitGame_Message"), 
		                      string.Empty, string.Empty );
		_window.callback_1 = null;
		_window.callback_2 = DoQuit;
		
		return true;
	}
	
	public void DoQuit()
	{
		Application.Quit();
	}
	
	//Buttons
	public void OnClick_Option()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.OptionPopup, 0, null, "Popups", GetDisplayIndex());
	}

	public void OnClick_Help()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.HelpPopup, 0, null, "Popups", GetDisplayIndex());
	}
	
	public void OnClick_Play()
	{
		Singleton<TutorialManager>.Instance.OpenTutorial(TutorialManager.TUTORIAL_ID.First_Day);
		
		Singleton<FabricManager>.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );
		
		CloseWindow(false);
	}

	protected override void	StateOutro_Update()
	{
		// Runs in two passes. The first pass starts once the out animation has stopped: it pushes
		// the HUD and sets m_NeedClose. The next frame then calls OnFadeOutComplete.
		if(m_NeedClose)
		{
			OnFadeOutComplete();
		}

		else if(!m_Animation.isPlaying)
		{
			Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.HUDWindow, 0, null, "Windows", GetDisplayIndex());					

			// StartMorning runs only while IsGameStart is false. IsGameStart is then set, so later
			// passes skip it.
			if(!Singleton<GameplayManager>.Instance.IsGameStart)
			{
				Singleton<GameplayManager>.Instance.IsGameStart = true;
				TimeManager.Instance.StartMorning();
			}

			m_NeedClose = true;
		}
	}

	public void ActivateHUD(bool _active, bool _keepCoins = false)
	{
		if(m_HUD_Active != _active)
		{
			m_HUD_Active = _active;
			
			TYPE _transiType = TYPE.All;
			
			if(_keepCoins)
			{
				_transiType = TYPE.Keep_Coins;
			}
			
			if(m_HUD_Active)
			{
				PlayAnimIN(_transiType);
			}
			else
			{
				PlayAnimOUT(_transiType);
			}
		}
	}
}
