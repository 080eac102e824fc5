/*
 * Shows the name of the day phase and fills a timer sprite with the remaining fraction of
 * TimeManager.Timer. It subscribes to phase changes at Start and unsubscribes on destroy.
 */
using UnityEngine;

public class TimeDisplay : MonoBehaviour 
{
    public UILabel m_LabelPhase;
    public UISprite m_Timer;
    public Animation m_AnimHurry;
    public UISprite m_Hurry;
    private bool m_AnimPlay = false;

	
	void Start ()
	{
        TimeManager.Instance.m_CallbackPhaseChange += OnPhaseChange;
        OnPhaseChange();
	}

    void OnDestroy()
    {
        if (TimeManager.Instance != null)
            TimeManager.Instance.m_CallbackPhaseChange -= OnPhaseChange;
    }

	void Update ()
	{
        m_Timer.fillAmount = 1.0f - TimeManager.Instance.Timer;

        // m_AnimPlay makes the hurry animation start only once when the fill drops to 0.15 or
        // below; for example, a Timer of 0.9 gives a fill of 0.1. When the fill rises above 0.15,
        // the animation stops and the sprite is hidden.
        if (!m_AnimPlay && m_Timer.fillAmount <= 0.15f)
        {
            m_AnimPlay = true;
            m_AnimHurry.Play();
        }

        else if (m_AnimPlay && m_Timer.fillAmount > 0.15f)
        {
            m_AnimPlay = false;
            m_AnimHurry.Stop();
            m_Hurry.alpha = 0;
        }
	}

    public void OnPhaseChange()
    {
        // Phases other than 1 and 2 show the morning text.
        m_LabelPhase.text = Singleton<LocalizationManager>.Instance.GetString("ID_HUD_Morning");
        if (TimeManager.Instance.CurrentPhase == 1)
            m_LabelPhase.text = Singleton<LocalizationManager>.Instance.GetString("ID_HUD_Afternoon");
        else if (TimeManager.Instance.CurrentPhase == 2)
            m_LabelPhase.text = Singleton<LocalizationManager>.Instance.GetString("ID_HUD_Everning");
    }

	#region Animation Events
    public void Click_OpenTimer()
    {
    }
	#endregion
}
