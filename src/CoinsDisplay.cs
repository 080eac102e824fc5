/*
 * Shows the player's coin count in a label, refreshing it through ProgressionManager's coin-change
 * callback from Start until OnDestroy.
 */
using UnityEngine;

public class CoinsDisplay : MonoBehaviour 
{
	public UILabel	m_Label;
		
	void Start () 
	{
		m_Label.text = Singleton<ProgressionManager>.Instance.Coins.ToString();
		
		Singleton<ProgressionManager>.Instance.m_CallbackCoinsChange += OnCoinsChange;
	}
	
	void OnDestroy()
	{
		Singleton<ProgressionManager>.Instance.m_CallbackCoinsChange -= OnCoinsChange;
	}
	
	/// <summary>
	/// Every coin change also saves all save games.
	/// </summary>
	public void OnCoinsChange()
	{
		m_Label.text = Singleton<ProgressionManager>.Instance.Coins.ToString();
		Singleton<SaveGameManager>.Instance.SaveAllSaveGame();
	}

}
