/*
 * Shows a localized loading title and counts time while idle. Once the timer passes m_DisplayTime,
 * it loads m_NextScene. When the fade-out finishes, it starts the camera intro, the game music and
 * a morning sound.
 */
using UnityEngine;

// Loading.

public class LoadingWindow : AnimWindow 
{
	public UILabel		m_LoadingLabel;

	public string		m_NextScene				= "Gameplay";

	//Timer
	private float		m_Timer;

	public float		m_DisplayTime			= 4f;
	public float		m_DisplayTimeCinematic	= 2f;

	private	bool		m_Update				= true;
	private bool		m_UpdateCinematic		= true;

	protected override void Start()
	{
		base.Start();

		m_LoadingLabel.text = Singleton<LocalizationManager>.Instance.GetString("ID_Loading_Title");

		m_Timer = 0;
	}

	protected override void	StateIdle_Update()
	{
		if(m_Update)
		{
			m_Timer += Time.deltaTime;
			
			// The check is strictly greater-than. With the default of 4, the scene loads on the
			// first idle frame after 4 seconds, and clearing m_Update stops any further loads.
			if(m_Timer > m_DisplayTime)
			{
				m_Update = false;
				
				Application.LoadLevel(m_NextScene);
			}

			if(m_Timer > m_DisplayTimeCinematic && m_UpdateCinematic)
			{ 
				m_UpdateCinematic = false;
			} 
		}
	}

	public override void OnFadeOutComplete ()
	{
		base.OnFadeOutComplete ();
		Singleton<CameraManager>.Instance.StartIntro();
		Singleton<FabricManager>.Instance.PlayMusic( FabricManagerID.SoundEvent.mu_pl_game01 , true );
		Singleton<FabricManager>.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.mi_pl_morning );
	}
}
