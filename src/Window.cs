using UnityEngine;

/// <summary>
/// Base of every window: runs intro, idle and outro through m_SM, entering the intro at Start.
/// WindowsManager gives it its group and display when it pushes it.
/// </summary>
public class Window : MonoBehaviour
{
	protected SMAnimWindow	m_SM;
	protected int			m_Group;
	private int				m_DisplayIndex;

	protected virtual void Awake()
	{
		m_SM = new SMAnimWindow();
		m_SM.AddCallback((int)SMAnimWindow.eStateAnimWindow.E_INTRO,	StateMachine.CallbackType.UPDATE,	StateIntro_Update);
		m_SM.AddCallback((int)SMAnimWindow.eStateAnimWindow.E_IDLE,		StateMachine.CallbackType.LOAD,		StateIdle_Enter);
		m_SM.AddCallback((int)SMAnimWindow.eStateAnimWindow.E_IDLE,		StateMachine.CallbackType.UPDATE,	StateIdle_Update);
		m_SM.AddCallback((int)SMAnimWindow.eStateAnimWindow.E_OUTRO,	StateMachine.CallbackType.UPDATE,	StateOutro_Update);
	}

	protected virtual void Start()
	{
		m_SM.SetState(SMAnimWindow.eStateAnimWindow.E_INTRO);
	}

	protected void Update()
	{
		m_SM.OnUpdate();
	}

	protected virtual void OnDestroy() {}

	protected virtual void StateIntro_Update() {}

	protected virtual void StateIdle_Enter() {}

	protected virtual void StateIdle_Update() {}

	protected virtual void StateOutro_Update() {}

	// The back key, sent by WindowsManager to the top window; true when handled.
	public virtual bool OnBackButton()
	{
		return false;
	}

	public int GetDisplayIndex()
	{
		return m_DisplayIndex;
	}

	public void SetPlacement(int _group, int _displayIndex)
	{
		m_Group = _group;
		m_DisplayIndex = _displayIndex;
	}
}
