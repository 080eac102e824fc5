/*
 * Shows a scrolling credits popup. Start fills each label from localization and places the credits
 * block at its start position. StateIdle_Update then moves the block up on every call and wraps it
 * back to the start once it passes the end height. Quit closes the window.
 */
using UnityEngine;

public class CreditsPopup : AnimWindow
{
	public UILabel 			m_Label_Valnorex;
    public UILabel 			m_Label_Valnorex_Management;
    public UILabel 			m_Label_Valnorex_Management_Names;
    public UILabel 			m_Label_Valnorex_Management_Postes;

    public UILabel 			m_Label_Valnorex_Prog;
    public UILabel 			m_Label_Valnorex_Prog_Names;
    public UILabel 			m_Label_Valnorex_Prog_Postes;

    public UILabel 			m_Label_Valnorex_Creative;
    public UILabel 			m_Label_Valnorex_Creative_Names;
    public UILabel 			m_Label_Valnorex_Creative_Postes;

	public UILabel 			m_Label_Valnorex_QA;
    public UILabel 			m_Label_Valnorex_QA_Names;
    public UILabel 			m_Label_Valnorex_QA_Postes;

	public Vector3 m_PosDepart;
	public Vector3 m_PosFin;

	public Transform m_Credits;
	private Vector3 m_CurrentPos;

	protected override void Start()
    {
        base.Start();
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_poppup_in );

        // Localized strings carry "[br]" markers that become line breaks here, so a single string
        // can hold multi-line text.
        m_Label_Valnorex				.text 	= LocalizationManager.Instance.GetString( "id_Credits_Valnorex"			).Replace("[br]", "\n" );

		m_Label_Valnorex_Management		.text	= LocalizationManager.Instance.GetString( "id_Credits_Valnorex_Management"			).Replace("[br]", "\n" );
		m_Label_Valnorex_Management_Names	.text	= LocalizationManager.Instance.GetString( "id_Credits_Valnorex_Management_Names"	).Replace("[br]", "\n" );
		m_Label_Valnorex_Management_Postes	.text	= LocalizationManager.Instance.GetString( "id_Credits_Valnorex_Management_Postes"	).Replace("[br]", "\n" );

		m_Label_Valnorex_Prog				.text	= LocalizationManager.Instance.GetString( "id_Credits_Valnorex_Programming"		).Replace("[br]", "\n" );
		m_Label_Valnorex_Prog_Names		.text	= LocalizationManager.Instance.GetString( "id_Credits_Valnorex_Programming_Names"	).Replace("[br]", "\n" );
		m_Label_Valnorex_Prog_Postes		.text	= LocalizationManager.Instance.GetString( "id_Credits_Valnorex_Programming_Postes"	).Replace("[br]", "\n" );

		m_Label_Valnorex_Creative			.text	= LocalizationManager.Instance.GetString( "id_Credits_Valnorex_Creative"			).Replace("[br]", "\n" );
		m_Label_Valnorex_Creative_Names	.text	= LocalizationManager.Instance.GetString( "id_Credits_Valnorex_Creative_Names"		).Replace("[br]", "\n" );
		m_Label_Valnorex_Creative_Postes	.text	= LocalizationManager.Instance.GetString( "id_Credits_Valnorex_Creative_Postes"	).Replace("[br]", "\n" );

		m_Label_Valnorex_QA				.text	= LocalizationManager.Instance.GetString( "id_Credits_Valnorex_Quality"			).Replace("[br]", "\n" );
		m_Label_Valnorex_QA_Names			.text	= LocalizationManager.Instance.GetString( "id_Credits_Valnorex_Quality_Names"		).Replace("[br]", "\n" );
		m_Label_Valnorex_QA_Postes			.text	= LocalizationManager.Instance.GetString( "id_Credits_Valnorex_Quality_Postes"		).Replace("[br]", "\n" );

		// m_CurrentPos is the working copy of the position; resetting it to m_PosDepart makes each
		// opening restart the scroll from the beginning.
		m_CurrentPos	= m_PosDepart;
		m_Credits.localPosition = m_CurrentPos;
    }

	protected override void StateIdle_Update( )
	{
		base.StateIdle_Update( );

		// Advances 2 local units per call with no time scaling, so the scroll speed depends on how
		// often StateIdle_Update runs. Only y changes; x and z stay those of m_PosDepart.
		m_CurrentPos.y += 2;

		// The test is strictly greater: with start y -400 and end y 400, the block reaches 400 on
		// the 400th call and jumps back on the 401st, when y would be 402.
		if( m_CurrentPos.y > m_PosFin.y )
		{
			m_CurrentPos	= m_PosDepart;
		}

		m_Credits.localPosition = m_CurrentPos;
	}

    public void Click_Quit( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );

        CloseWindow( false );
    }
}
