/*
 * Lets the player step through character appearance options. Each arrow handler plays a sound and
 * asks the bound CharacterBehavior to move one option back (-1) or forward (+1) for hair, head,
 * top, bottom or shoes, so SetCharacter must be called before any arrow is clicked. OK or the back
 * key closes the popup, unpauses gameplay, restores input and camera, and saves all save games.
 * The HUD is hidden as the fade-in starts and shown again as the fade-out starts.
 */
using UnityEngine;

public class CustomizationPopup : AnimWindow
{
    /// <summary>
    /// Set only by SetCharacter; the arrow handlers dereference it without a check.
    /// </summary>
    private CharacterBehavior   m_CharacterBehavior;

    protected override void Start()
    {
        base.Start();
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_poppup_in );
    }

    public void SetCharacter( CharacterBehavior _Character )
    {
        m_CharacterBehavior     = _Character;
    }

    public void OnClick_OK( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );

        CloseWindow( false );

        // Unpausing, restoring input and camera, and saving all run at click time, right after
        // CloseWindow is called, rather than in a fade-out callback.
        GameplayManager.Instance.IsGamePaused = false;

        InputManager.Instance.DetectionEnable       = true;
        CameraManager.Instance.bFollowInput         = true;
        CameraManager.Instance.StopAutoPanTarget( );

        SaveGameManager.Instance.SaveAllSaveGame( );
    }

	override public bool OnBackButton( )
	{
        OnClick_OK( );

		return ( true );
	}

    /// <summary>
    /// HUDWindow is used when it exists and MainMenuWindow otherwise; OnFadeOutStart makes the same
    /// choice with true to bring the HUD back.
    /// </summary>
    public override void OnFadeInStart( )
    {
        base.OnFadeInStart( );

        if ( HUDWindow.Instance != null )
        {
            HUDWindow.Instance.ActivateHUD( false, false );
        }
        else
        {
            MainMenuWindow.Instance.ActivateHUD( false, false );
        }
    }

    public override void OnFadeOutStart( )
    {
        base.OnFadeOutStart( );

        if ( HUDWindow.Instance != null )
        {
            HUDWindow.Instance.ActivateHUD( true, false );
        }
        else
        {
            MainMenuWindow.Instance.ActivateHUD( true, false );
        }
    }

    public void OnClick_Hair_Back( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_arrows );

        // Only the direction and a step of one are decided here; what the new hair index becomes
        // is left to ChangeHair.
        m_CharacterBehavior.ChangeHair( -1 );
    }

    public void OnClick_Hair_Next( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_arrows );

        m_CharacterBehavior.ChangeHair( 1 );
    }

    // Head

    public void OnClick_Head_Back( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_arrows );

        m_CharacterBehavior.ChangeHead( -1 );
    }

    public void OnClick_Head_Next( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_arrows );

        m_CharacterBehavior.ChangeHead( 1 );
    }

    // Top

    public void OnClick_Top_Back( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_arrows );

        m_CharacterBehavior.ChangeTop( -1 );
    }

    public void OnClick_Top_Next( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_arrows );

        m_CharacterBehavior.ChangeTop( 1 );
    }

    // Bottom

    public void OnClick_Bottom_Back( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_arrows );

        m_CharacterBehavior.ChangeBottom( -1 );
    }

    public void OnClick_Bottom_Next( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_arrows );

        m_CharacterBehavior.ChangeBottom( 1 );
    }

    // Shoes

    public void OnClick_Shoes_Back( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_arrows );

        m_CharacterBehavior.ChangeShoes( -1 );
    }

    public void OnClick_Shoes_Next( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_arrows );

        m_CharacterBehavior.ChangeShoes( 1 );
    }
}
