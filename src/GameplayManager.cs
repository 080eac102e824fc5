using UnityEngine;

/// <summary>
/// The state of play in the Gameplay level: started, paused, the day's counters, and the calls
/// that tell the house a game started, a phase ended, the day ended or the game is over.
/// </summary>
public class GameplayManager : Singleton<GameplayManager>
{
	public System.Action	m_CallbackGameStarted;
	public System.Action	m_CallbackGameCompleted;
	public System.Action	m_CallbackDayCycle;
	public System.Action	m_CallbackGameEndOfDay;

	// The world camera (set in the level).
	public Transform	m_GameplayCam;

	[HideInInspector] public int	m_CoinsCollected;
	[HideInInspector] public int	m_KissesMaded;
	[HideInInspector] public int	m_ActivitiesComplete;
	[HideInInspector] public bool	m_win;

	bool	m_IsGamePaused	= false;
	bool	m_IsGameStart	= false;

	public bool IsGamePaused
	{
		get { return m_IsGamePaused; }
		set { m_IsGamePaused = value; }
	}

	public bool IsGameStart
	{
		get { return m_IsGameStart; }
		set
		{
			m_IsGameStart = value;
			if(m_IsGameStart)
			{
				m_CoinsCollected		= 0;
				m_KissesMaded			= 0;
				m_ActivitiesComplete	= 0;
				if(m_CallbackGameStarted != null)
					m_CallbackGameStarted();
			}
			else if(m_CallbackGameCompleted != null)
			{
				m_CallbackGameCompleted();
			}
		}
	}

	bool	m_MenuOpened	= false;

	// The level is loaded: the loading screen fades out, then gives way to the main menu.
	void Start()
	{
		AnimWindow _loading = Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.LoadingWindow, 0) as AnimWindow;
		if(_loading != null)
			_loading.CloseWindow(false);
	}

	void Update()
	{
		if(!m_MenuOpened && Singleton<WindowsManager>.Instance.GetWindow(WindowID.ID.LoadingWindow, 0) == null)
		{
			m_MenuOpened = true;
			Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.MainMenuWindow, 0, null, "Windows", 0);
		}
	}

	// Between two phases of the day.
	public void DayCycle()
	{
		if(m_CallbackDayCycle != null)
			m_CallbackDayCycle();
	}

	public void EndOfDay()
	{
		if(m_CallbackGameEndOfDay != null)
			m_CallbackGameEndOfDay();
	}

	// Quit from the pause popup: time stops, play ends and the HUD closes to the main menu.
	public void QuitGame()
	{
		TimeManager.Instance.QuitGame();
		IsGameStart = false;
		HUDWindow.m_NextScreen = WindowID.ID.MainMenuWindow;
		if(HUDWindow.Instance != null)
			HUDWindow.Instance.CloseWindow(false);
	}

	public void PlayMusic()
	{
		Singleton<FabricManager>.Instance.PlayMusic(FabricManagerID.SoundEvent.mu_pl_game01, true);
	}

	// After the results: the game music starts over (the time it stopped is not needed).
	public void RestartMusic(float timeStopped)
	{
		PlayMusic();
	}
}
