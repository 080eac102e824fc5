/*
 * End-of-day results popup. Awake ends the day, pauses the game, hides the HUD, stops the music
 * and fills the labels with the day's stats. When the fade-in completes, a house-level bonus may
 * be paid and the coin total raised. In the idle state the coin label counts up from 0 to that
 * total. On close it returns to the main menu and restarts the music from the moment it was
 * stopped.
 */
using UnityEngine;

public class ResultPopup : AnimWindow 
{
	/// <summary>
	/// m_CurrentCoins is the value shown on screen, m_TotalCoins is its target, and m_Increment is
	/// the per-frame step.
	/// </summary>
	private int m_CurrentCoins;
	private int m_TotalCoins;
	private int m_Increment;
		
	public UILabel	m_Activities;
	public UILabel	m_Kisses;
	public UILabel	m_Coins;
	
	public UILabel m_ActivitiesLabel;
	public UILabel m_KissesLabel;
	public UILabel m_CoinsLabel;
	public UILabel m_Title;

	public UILabel m_WellDone;
	public UILabel m_Bonus;
	public UILabel m_CoinsBonusLabel;
	public Animation m_Anim_Bonus;
	
	public UILabel m_Label_LevelHouse;
	
	/// <summary>
	/// This holds realtimeSinceStartup at the moment the music stopped and is passed to
	/// RestartMusic on close.
	/// </summary>
	private float mTimeStopped;

	protected override void	Awake ()
	{
		base.Awake();
		
		m_ActivitiesLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_Result_Activities");
		m_KissesLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_Result_Kisses");
		m_CoinsLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_Result_Coins");
		m_Title.text = Singleton<LocalizationManager>.Instance.GetString("ID_Result_Title");
		m_Bonus.text = Singleton<LocalizationManager>.Instance.GetString("ID_Result_Bonus");
		m_WellDone.text = Singleton<LocalizationManager>.Instance.GetString("ID_Result_WellDone");
		
		Singleton<GameplayManager>.Instance.EndOfDay();
		Singleton<GameplayManager>.Instance.IsGamePaused = true;
		HUDWindow.Instance.ActivateHUD(false);
					
		m_Activities.text = Singleton<GameplayManager>.Instance.m_ActivitiesComplete.ToString();
		m_Kisses.text = Singleton<GameplayManager>.Instance.m_KissesMaded.ToString();
		m_Coins.text = "0";
		
		m_CurrentCoins = 0;
		// Starting total is the coins collected (a kiss's coin among them); OnFadeInComplete may
		// replace it when a bonus applies.
		m_TotalCoins = Singleton<GameplayManager>.Instance.m_CoinsCollected;	
		
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_in);
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_rs_pl_day);
		
		Singleton<FabricManager>.Instance.StopMusic();
		mTimeStopped = Time.realtimeSinceStartup;
	}
	
	public void OnClick_Resume()
	{
		// The score loop is stopped here as well, because the player may resume before the
		// count-up has finished.
		Singleton<FabricManager>.Instance.StopSFX_2D(FabricManagerID.SoundEvent.ui_rs_pl_scores);
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);
		
		TimeManager.Instance.SetLightmap("Morning");
		CloseWindow();	
	}
	
	protected override void StateIdle_Enter()
	{
		base.StateIdle_Enter();
		if(m_CurrentCoins < m_TotalCoins)
		{		
			// The step is 5% of the remaining amount, rounded, with a minimum of 1, so the
			// count-up takes about 20 frames. For example, a total of 200 gives a step of 10, and
			// a total of 8 gives 0.4, which rounds to 0 and is raised to 1.
			m_Increment = Mathf.Max(1, Mathf.RoundToInt((m_TotalCoins - m_CurrentCoins) * 0.05f));
			
			Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_rs_pl_scores);
		}
	}
	
	protected override void StateIdle_Update()
	{
		base.StateIdle_Update();
		if(m_CurrentCoins < m_TotalCoins)
		{
			m_CurrentCoins += m_Increment;
			// The last step can overshoot, so the value is clamped to the total and the loop sound
			// is swapped for the total sound. For example, a total of 230 with a step of 12
			// reaches 228 after 19 frames and 240 on the 20th, which is clamped to 230.
			if(m_CurrentCoins >= m_TotalCoins)
			{
				Singleton<FabricManager>.Instance.StopSFX_2D(FabricManagerID.SoundEvent.ui_rs_pl_scores);
				Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_rs_pl_total);
				
				m_CurrentCoins = m_TotalCoins;
			}
			m_Coins.text = m_CurrentCoins.ToString();
		}
	}
	
	public override void OnFadeInComplete()
	{		
		float _levelCoins =  HouseLevelManager.Instance.CurrentLevelHouseData.m_Bonus_Coins;
		// A bonus applies only when the level multiplier is above 1. The extra coins are the
		// collected coins times (multiplier - 1), truncated; for example, 100 collected at a
		// multiplier of 1.5 gives +50 and a total of 150.
		if(_levelCoins > 1f)
		{
			m_Label_LevelHouse.text = Singleton<LocalizationManager>.Instance.GetString("ID_Result_Level").Replace("{0}", (HouseLevelManager.Instance.CurrentLevelHouse+1).ToString());
			
			
			m_Anim_Bonus.Play("ButtonSizeIN");
			int _tmpCoin = (int)(Singleton<GameplayManager>.Instance.m_CoinsCollected * (_levelCoins - 1f));
			Singleton<ProgressionManager>.Instance.Coins += _tmpCoin;
			m_CoinsBonusLabel.text = "+" + _tmpCoin.ToString();
			// Replaces the total with collected times multiplier (kisses are among the coins
			// collected).
			m_TotalCoins = (int)(Singleton<GameplayManager>.Instance.m_CoinsCollected * _levelCoins);
		}
		// m_TotalCoins is set before the base call moves the state to E_IDLE, where
		// StateIdle_Enter derives the step from it.
		base.OnFadeInComplete();
	}
	
	public override void OnFadeOutComplete()
	{
		base.OnFadeOutComplete();
		Singleton<GameplayManager>.Instance.IsGamePaused = false;
		// The game is marked as no longer started, the HUD window is closed instantly and the main
		// menu window is pushed in its place.
		Singleton<GameplayManager>.Instance.IsGameStart = false;	
		HUDWindow.Instance.CloseWindow(true);
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.MainMenuWindow, 0, null, "Windows", 0);
		
		Singleton<GameplayManager>.Instance.RestartMusic(mTimeStopped);
	}
}
