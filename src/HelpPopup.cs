/*
 * A paged help viewer. On fade-in it copies the tutorials marked m_ShowInHelp, pauses the game and
 * shows the current page; back and next move one page and rebuild the screen. Each page replaces
 * the previous image instance with a fresh one under m_AnchorImg. On close the game is unpaused
 * unless a pause popup is still open.
 */
using System.Collections.Generic;

using UnityEngine;

public class HelpPopup : AnimWindow
{
    public UILabel                              m_PopupTitle;

    public Transform                            m_AnchorImg;
    public UILabel                              m_Title;
    public UILabel                              m_Message;
    public MenuButton                           m_Button_Back;
    public MenuButton                           m_Button_Next;

    public UILabel                              m_Pos;

    /// <summary>
    /// Zero-based page index. OnFadeInStart does not reset it, so it starts at 0 only through this
    /// initializer.
    /// </summary>
    private int                                 m_CurrentTutorial   = 0;
    private GameObject                          m_CurrentImg;

    private List<TutorialManager.TutorialData>  m_Datas;
    private int                                 m_MaxTuto           = 0;

    public override void OnFadeInStart( )
    {
        base.OnFadeInStart( );

        // Rebuilt on every fade-in in the order of TutorialManager's list, so the pages follow
        // that order.
        m_Datas             = new List<TutorialManager.TutorialData>( );

        foreach ( TutorialManager.TutorialData Data in TutorialManager.Instance.m_ListTutos )
        {
            if ( Data.m_ShowInHelp )
            {
                m_Datas.Add( Data );
            }
        }

        m_MaxTuto           = m_Datas.Count;

        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_poppup_in );

        m_PopupTitle.text           = LocalizationManager.Instance.GetString( "ID_Help_Title" );

        GameplayManager.Instance.IsGamePaused = true;

        SetupScreen( );
    }

    public override void OnFadeOutComplete( )
    {
        base.OnFadeOutComplete( );

        // When a pause popup is still open underneath, the game stays paused after help closes.
        if ( WindowsManager.Instance.GetWindow( WindowID.ID.PausePopup, 0 ) == null )
        {
            GameplayManager.Instance.IsGamePaused = false;
        }
    }

    public void Click_Quit( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );

        CloseWindow( false );
    }

    public void Click_Back( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_arrows );

        m_CurrentTutorial --;

        SetupScreen( );
    }

    public void Click_Next( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_arrows );

        m_CurrentTutorial ++;

        SetupScreen( );
    }

    private void SetupScreen( )
    {
        // The old image is destroyed before the new one is made, so only one page image exists
        // under the anchor.
        if ( m_CurrentImg != null )
        {
            Destroy( m_CurrentImg );
            m_CurrentImg    = null;
        }

        // The page number is shown one-based: index 0 of 4 pages reads "1 / 4".
        m_Pos.text = ( m_CurrentTutorial + 1 ).ToString( ) + " / " + m_MaxTuto;

        // m_Datas is indexed directly, so at least one help entry must exist; the button states
        // below keep the index in range while paging.
        m_Title.text    = m_Datas[ m_CurrentTutorial ].Title;
        m_Message.text  = m_Datas[ m_CurrentTutorial ].Message;

        m_CurrentImg        = Instantiate( m_Datas[ m_CurrentTutorial ].m_Image ) as GameObject;
        Transform   l_Transform = m_CurrentImg.transform;

        // The image is reparented first, then its scale and position are reset, so it sits at the
        // anchor's origin and takes the anchor's scale.
        l_Transform.parent      = m_AnchorImg;

        l_Transform.localScale  = Vector3.one;
        l_Transform.localPosition   = Vector3.zero;

        if ( m_CurrentTutorial == 0 )
        {
            m_Button_Back.SetEnabled( false );
        }
        else
        {
            m_Button_Back.SetEnabled( true );
        }

        // With a single page, both this test and the one above hold, so both buttons are disabled.
        if ( m_CurrentTutorial == m_MaxTuto - 1 )
        {
            m_Button_Next.SetEnabled( false );
        }
        else
        {
            m_Button_Next.SetEnabled( true );
        }
    }
}
