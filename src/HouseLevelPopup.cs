/*
 * Shows the five house levels with the furniture each level needs and highlights the current one;
 * the game is paused while the popup is open.
 */
using UnityEngine;

public class HouseLevelPopup : AnimWindow
{
    public UISprite[] m_FrameCurrentLevel;

    public UILabel[] m_LabelFurnitureNeeded;
    public UILabel[] m_LabelLevel;

    public UILabel m_Title;

    public override void OnFadeInStart( )
    {
        base.OnFadeInStart( );

        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_poppup_in );

        m_Title.text = LocalizationManager.Instance.GetString( "ID_LevelHouse_Title" );

        // Fixed at five labels, so m_LabelLevel needs at least five entries; "{0}" in the string
        // is replaced by the one-based level number.
        for ( int i = 0; i < 5; i++ )
        {
            m_LabelLevel[ i ].text  = LocalizationManager.Instance.GetString( "ID_LevelHouse_Level" ).Replace( "{0}", ( i + 1 ).ToString( ) );
        }

        GameplayManager.Instance.IsGamePaused = true;

        SetupScreen( );
    }

    public override void OnFadeOutComplete( )
    {
        base.OnFadeOutComplete( );

        GameplayManager.Instance.IsGamePaused = false;
    }

    public void Click_Quit( )
    {
        CloseWindow( false );
    }

    private void SetupScreen( )
    {
        // Only the frame whose index equals CurrentLevelHouse is opaque, which means levels are
        // zero-based here.
        for ( int i = 0; i < m_FrameCurrentLevel.Length; i++ )
        {
            if ( HouseLevelManager.Instance.CurrentLevelHouse == i )
            {
                m_FrameCurrentLevel[ i ].alpha = 1;
            }
            else
            {
                m_FrameCurrentLevel[ i ].alpha = 0;
            }

            HouseLevelManager.HouseLevelData    l_Data  = HouseLevelManager.Instance.GetLevelData( i );

            // Displayed as "+N", where N comes from GetLevelData for the same index.
            m_LabelFurnitureNeeded[ i ].text    = "+" + l_Data.m_FurnitureAddedNedded;
        }
    }
}
