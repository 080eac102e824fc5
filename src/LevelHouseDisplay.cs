/*
 * Shows the current house level in a label and opens the house-level popup on click.
 */
using UnityEngine;

public class LevelHouseDisplay : MonoBehaviour 
{
	public UILabel m_LabelLevel;
	
	void Awake () 
	{
		// The callback is subscribed in Awake and removed in OnDestroy, and Start fills the label
		// once.
		HouseLevelManager.Instance.m_CallbackLevelChange += OnLevelChanged;	
	}
	
	void Start () 
	{
		OnLevelChanged();
	}
	
	void OnDestroy()
	{
		HouseLevelManager.Instance.m_CallbackLevelChange -= OnLevelChanged;
	}
	
	void OnLevelChanged()
	{
		// The stored level is shown plus one in place of "{0}"; for example, a CurrentLevelHouse
		// of 0 displays as 1.
		m_LabelLevel.text = Singleton<LocalizationManager>.Instance.GetString("ID_MainMenu_LevelHouse").Replace("{0}" , (HouseLevelManager.Instance.CurrentLevelHouse+1).ToString());
	}
	
	public void OnClick_Level()
	{
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.HouseLevelPopup, 0, null, "Popups", 0);	
	}
}
