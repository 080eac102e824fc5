/// <summary>
/// A question with two answers. Each button closes the popup, then runs its callback once the
/// popup has faded out (a null callback just closes).
/// </summary>
public class TwoButtonPopup : AnimWindow
{
	public UILabel		m_Title;
	public UILabel		m_Message;
	public UILabel		m_LabelButton1;
	public UILabel		m_LabelButton2;

	public System.Action	callback_1;
	public System.Action	callback_2;

	private bool			m_Answered = false;
	private System.Action	m_Callback;

	// Empty button texts keep the prefab's.
	public void SetInfoPopup(string _title, string _message, string _label1, string _label2)
	{
		m_Title.text = _title;
		m_Message.text = _message;
		if(!string.IsNullOrEmpty(_label1))
		{
			m_LabelButton1.text = _label1;
		}
		if(!string.IsNullOrEmpty(_label2))
		{
			m_LabelButton2.text = _label2;
		}
	}

	//Buttons
	public void OnClick_Button1()
	{
		Answer(callback_1);
	}

	public void OnClick_Button2()
	{
		Answer(callback_2);
	}

	private void Answer(System.Action _callback)
	{
		if(m_Answered)
		{
			return;
		}
		m_Answered = true;
		m_Callback = _callback;
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_clic);
		CloseWindow();
	}

	public override void OnFadeOutComplete()
	{
		base.OnFadeOutComplete();
		System.Action _callback = m_Callback;
		m_Callback = null;
		if(_callback != null)
		{
			_callback();
		}
	}
}
