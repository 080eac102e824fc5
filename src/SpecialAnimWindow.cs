/*
 * A window whose intro and outro play index-matched clips from m_AnimsIn and m_AnimsOut on the
 * Animation components in m_Anims. It reports the fade as complete once a fixed time has passed: 1
 * second for the intro and 1.5 seconds for the outro. The state update methods count that time
 * from a timer that PlayAnimIN and PlayAnimOUT reset. TYPE picks which of the first two animations
 * play: All plays every one, Keep_Coins skips index 0, Keep_Coins_Level skips 0 and 1, and indices
 * above 1 always play.
 */
using UnityEngine;

public class SpecialAnimWindow : AnimWindow 
{
    public enum TYPE
    {
        All,	//Full animation
        Keep_Coins,
        Keep_Coins_Level,
    }

    public Transform[] m_AnimsGO;
    public Animation[] m_Anims ;
    public AnimationClip[] m_AnimsIn ;
    public AnimationClip[] m_AnimsOut ;

	private float 	m_CurrentTime ;
    private float   m_TimeAnimIn = 1.0f;
    private float   m_TimeAnimOut = 1.5f;
    protected TYPE m_AnimINType;
    protected TYPE m_AnimOUTType;

	protected override void Awake()
	{
		base.Awake();
        for (int i = 0; i < m_AnimsGO.Length; ++i)
        {
            // Pieces that the intro type skips are placed at their local origin instead of being
            // animated in.
            if ((i == 0 && (m_AnimINType == TYPE.Keep_Coins || m_AnimINType == TYPE.Keep_Coins_Level)) ||
                i == 1 && (m_AnimINType == TYPE.Keep_Coins_Level))
            {
                m_AnimsGO[i].localPosition = Vector3.zero;
            }
        }
	}

    protected override void Start()
	{
		base.Start();

		if( m_AnimsIn != null )
		{
            PlayAnimIN(m_AnimINType);
			OnFadeInStart();
		}
	}

    protected override void StateIntro_Update()
	{
		base.StateIntro_Update();
		m_CurrentTime += Time.deltaTime ;
		if( m_CurrentTime >= m_TimeAnimIn )
		{
			OnFadeInComplete();
		}
	}

    protected override void StateOutro_Update()
	{
		base.StateOutro_Update();
		m_CurrentTime += Time.deltaTime ;
		if( m_CurrentTime >= m_TimeAnimOut )
		{
			OnFadeOutComplete();
		}
	}
    
    public override void CloseWindow(bool _instant)
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_out);
        // The outro state is set before the outro starts so the outro update counts the fade-out time.
        m_SM.SetState(SMAnimWindow.eStateAnimWindow.E_OUTRO);
		// An instant close skips the outro clips and completes the fade-out at once.
		if( _instant )
		{
			OnFadeOutComplete();
		}		
		else
		{
            PlayAnimOUT(m_AnimOUTType);
			OnFadeOutStart();
		}
	}

    public void PlayAnimIN(TYPE _type)
    {
        m_CurrentTime = 0;

        for (int i = 0; i < m_Anims.Length; ++i)
        {
            if ((i == 0 && _type == TYPE.All) ||
                (i == 1 && (_type == TYPE.All || _type == TYPE.Keep_Coins)) ||
                (i > 1))
            {
                // Needs m_AnimsIn to be at least as long as m_Anims, since both arrays are read at
                // index i.
                m_Anims[i].Play(m_AnimsIn[i].name);
            }
        }
    }

    public void PlayAnimOUT(TYPE _type)
    {
        m_CurrentTime = 0;

        for (int i = 0; i < m_Anims.Length; ++i)
        {
            if ((i == 0 && _type == TYPE.All) ||
                (i == 1 && (_type == TYPE.All || _type == TYPE.Keep_Coins)) ||
                (i > 1))
            {
                m_Anims[i].Play(m_AnimsOut[i].name);
            }
        }
    }
}
