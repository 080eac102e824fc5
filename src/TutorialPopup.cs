using UnityEngine;

/// <summary>
/// Tutorial popup that shows the title, message and image of the tutorial named by the static
/// m_CurrentTutorial, which must be set before the popup opens. Setup happens in OnFadeInStart,
/// which AnimWindow calls only when m_AnimIn is not None. The game stays paused from then until the
/// fade-out completes, which also clears TutorialManager.TutorialOpen.
/// </summary>
public class TutorialPopup : AnimWindow 
{
	public Transform		m_AnchorImg;
	public UILabel			m_Title;
	public UILabel			m_Message;
	
	public static TutorialManager.TUTORIAL_ID	m_CurrentTutorial ;
	
	private GameObject		m_CurrentImg;
	
	public override void OnFadeInStart ()
	{
		base.OnFadeInStart();
		
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_in);
		Singleton<GameplayManager>.Instance.IsGamePaused = true;
		
		SetupScreen();
	}
	
	public override void OnFadeOutComplete ()
	{
		base.OnFadeOutComplete();
		
		Singleton<TutorialManager>.Instance.TutorialOpen = false;
		Singleton<GameplayManager>.Instance.IsGamePaused = false;
	}
	
	public void Click_Quit()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);
		CloseWindow();
	}
	
	private void SetupScreen()
	{
		TutorialManager.TutorialData _tutorial = Singleton<TutorialManager>.Instance.GetTutorialData(m_CurrentTutorial);
		
		m_Title.text = _tutorial.Title;
		m_Message.text = _tutorial.Message;
		
		// The image prefab is instantiated and placed under m_AnchorImg with unit scale at the
		// anchor's origin, so its placement comes from the anchor.
		m_CurrentImg = Instantiate(_tutorial.m_Image) as GameObject;
		Transform _trans = m_CurrentImg.transform;
		_trans.parent = m_AnchorImg;
		_trans.localScale = Vector3.one ;
		_trans.localPosition = Vector3.zero;
	}
}
