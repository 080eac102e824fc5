using System.Collections.Generic;

/// <summary>
/// States by number, each with an enter callback (LOAD, run by SetState) and an update callback
/// (UPDATE, run by OnUpdate). No state is current until the first SetState.
/// </summary>
public class StateMachine
{
	public enum CallbackType
	{
		LOAD,
		UPDATE,
	}

	private Dictionary<int, System.Action[]>	m_States		= new Dictionary<int, System.Action[]>();
	private int									m_CurrentState	= -1;

	public int CurrentState
	{
		get { return m_CurrentState; }
	}

	public void AddState(int _state)
	{
		if(!m_States.ContainsKey(_state))
		{
			m_States[_state] = new System.Action[2];
		}
	}

	public void AddCallback(int _state, CallbackType _type, System.Action _callback)
	{
		AddState(_state);
		m_States[_state][(int)_type] += _callback;
	}

	public void SetState(int _state)
	{
		m_CurrentState = _state;
		Call(CallbackType.LOAD);
	}

	public void OnUpdate()
	{
		Call(CallbackType.UPDATE);
	}

	private void Call(CallbackType _type)
	{
		System.Action[] _callbacks;
		if(m_States.TryGetValue(m_CurrentState, out _callbacks) && _callbacks[(int)_type] != null)
		{
			_callbacks[(int)_type]();
		}
	}
}
