/*
 * Popup shown between day phases that pauses the game, hides the HUD and shows texts for the
 * finished phase. Resume advances TimeManager to the next phase and closes. The fade-out restores
 * the HUD and unpauses the game. The HUD calls go to HUDWindow when it exists and otherwise to
 * MainMenuWindow.
 */
using UnityEngine;

public class ResultBetweenPopup : AnimWindow 
{
	public UILabel m_TitleLabel;
	public UILabel m_MessageLabel;
	public UILabel m_GoodJob;
	
	protected override void Start()
	{
		base.Start();
		Singleton<GameplayManager>.Instance.IsGamePaused = true;
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_rs_pl_period);
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_in);
		
		// Only phases 0 and 1 have texts; any other phase leaves the title and message labels
		// unchanged.
		switch(TimeManager.Instance.CurrentPhase)
		{
			case 0 : //M
				m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_ResultBetween_M_Title");
				m_MessageLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_ResultBetween_M_Comming");
				break;
			
			case 1 : //A
				m_TitleLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_ResultBetween_A_Title");
				m_MessageLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_ResultBetween_A_Comming");
				break;
		}
		
		m_GoodJob.text = Singleton<LocalizationManager>.Instance.GetString("ID_ResultBetween_GoodJob");	
		
		if(HUDWindow.Instance != null)
		{
			HUDWindow.Instance.ActivateHUD(false);		
		}
		else
		{
			MainMenuWindow.Instance.ActivateHUD(false);
		}
	}
	
	public void OnClick_Resume()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);

		// The next phase starts before the window closes: phase 0 starts the afternoon and phase 1
		// starts the evening, while other phases start nothing.
		switch(TimeManager.Instance.CurrentPhase)
		{
			case 0 :
				TimeManager.Instance.StartAfternoon();
				break;
				
			case 1 :
				TimeManager.Instance.StartEvening();
				break;
		}
		
		CloseWindow();
	}
	
	public override void OnFadeOutComplete()
	{
		base.OnFadeOutComplete();
		Singleton<GameplayManager>.Instance.IsGamePaused = false;
		
		if(HUDWindow.Instance != null)
		{
			HUDWindow.Instance.ActivateHUD(true);	
		}
		else
		{
			MainMenuWindow.Instance.ActivateHUD(true);	
		}
	}
}
