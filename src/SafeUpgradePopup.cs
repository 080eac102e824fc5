/*
 * Popup that shows a safe's upgrade level as stars and either an upgrade button with its cost or a
 * maxed panel. Start hides the HUD and builds the view from the safe. Each upgrade spends coins,
 * upgrades the safe and rebuilds the view. The HUD comes back when the fade-out starts. When the
 * fade-out completes, input and camera following are restored and the game is saved.
 */
using UnityEngine;

/// <summary>
/// Upgrade popup for one safe; the safe must be set through SetSafe before Start runs.
/// </summary>
public class SafeUpgradePopup : AnimWindow 
{
	[HideInInspector]
	public SafeBehavior		m_SafeBeavior;
	
	public UISprite[]		m_Stars;
	
	public MenuButton		m_ButtonUpgrade;
	
	// == UPGRADE
	public UILabel			m_CostLabel;
	
	public GameObject		m_Upgrade;
	public GameObject		m_Maxed;
	
	public UILabel[]		m_UpgradeLabel;
	public UILabel			m_MaxLabel;
	
	public void SetSafe(SafeBehavior _safe)
	{
		m_SafeBeavior = _safe;
	}
	
	protected override void Start()
	{
		base.Start();
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_in);

		foreach(UILabel _label in m_UpgradeLabel)
		{
			_label.text = Singleton<LocalizationManager>.Instance.GetString("ID_Shop_Upgrade");
		}
		m_MaxLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_Shop_Maxed");
		
		SetupPopup();
		
		
		if(HUDWindow.Instance != null)
		{
			HUDWindow.Instance.ActivateHUD(false, true);		
		}
		else
		{
			MainMenuWindow.Instance.ActivateHUD(false, true);
		}
	}
	
	private void SetupPopup()
	{
		//Setup UP
		for(int i = 0; i < m_Stars.Length; i++)
		{
			// The first CurrentUpgrade stars are lit; for example, at upgrade 2 with five stars,
			// stars 0 and 1 are on and the other three are off.
			if(i < m_SafeBeavior.CurrentUpgrade)
			{
				m_Stars[i].spriteName = "icoStar_ON";
			}
			else
			{
				m_Stars[i].spriteName = "icoStar_OFF";
			}
		}
		
		//Buttons
		if(m_SafeBeavior.CanUpgrade == false)
		{
			m_Upgrade.SetActive(false);
			m_Maxed.SetActive(true);
		}
		else
		{
			m_Upgrade.SetActive(true);
			m_Maxed.SetActive(false);
			// The price shown is that of the next entry, CurrentUpgrade + 1, in m_SafeUpgrades.
			m_CostLabel.text = m_SafeBeavior.m_SafeUpgrades[m_SafeBeavior.CurrentUpgrade+1].m_Cost.ToString();

			// The button is enabled only when the cost is at most the current coin count.
			bool _enough = (m_SafeBeavior.m_SafeUpgrades[m_SafeBeavior.CurrentUpgrade+1].m_Cost <= Singleton<ProgressionManager>.Instance.Coins);
			if(_enough == true)
			{
				m_ButtonUpgrade.SetEnabled(true);
			}
			else
			{
				m_ButtonUpgrade.SetEnabled(false);
			}
		}
	}
	
	public void Click_OK()
	{
		CloseWindow();	
	}
	
	public void Click_Upgrade()
	{
		// The cost is deducted before Upgrade() so that the index still points at the level being
		// bought; SetupPopup then shows the following level's price.
		Singleton<ProgressionManager>.Instance.Coins -= m_SafeBeavior.m_SafeUpgrades[m_SafeBeavior.CurrentUpgrade+1].m_Cost;
		m_SafeBeavior.Upgrade();
		SetupPopup();
	}
	
	public override void OnFadeOutStart()
	{
		base.OnFadeOutStart();
		if(HUDWindow.Instance != null)
		{
			// The second argument is true here just as on open, and the HUD returns at the start
			// of the fade-out rather than at its end.
			HUDWindow.Instance.ActivateHUD(true, true);
		}
		else
		{
			MainMenuWindow.Instance.ActivateHUD(true, true);
		}
	}
	
	
	public override void OnFadeOutComplete()
	{
		base.OnFadeOutComplete();
		
		Singleton<InputManager>.Instance.DetectionEnable = true;
		Singleton<CameraManager>.Instance.bFollowInput = true;
		Singleton<CameraManager>.Instance.StopAutoPanTarget();
		Singleton<SaveGameManager>.Instance.SaveAllSaveGame();
	}
	
	public override void OnFadeInComplete()
	{
		base.OnFadeInComplete();
		
		Singleton<TutorialManager>.Instance.OpenTutorial(TutorialManager.TUTORIAL_ID.Player_Interac_safe);
	}
}
