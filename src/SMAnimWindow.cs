/// <summary>
/// The windows' state machine: intro, idle and outro, also reachable by number (outro is 3).
/// </summary>
public class SMAnimWindow : StateMachine
{
	public enum eStateAnimWindow
	{
		E_INTRO		= 1,
		E_IDLE		= 2,
		E_OUTRO		= 3,
	}

	public void SetState(eStateAnimWindow _state)
	{
		SetState((int)_state);
	}
}
