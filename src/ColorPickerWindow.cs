/*
 * Runs the color shop for one piece of furniture. SetColorPicker must be called first to bind the
 * furniture, because every later method reads it. Start and SetupScreen pick one of four slot
 * layouts from the device size and from whether the upgrade panel is still shown; SetupColors and
 * SetupBtns then fill the slots and arrows from a scroll offset into the furniture's shop list.
 * Preview buttons tint the furniture and equip colors already owned, while buy buttons spend
 * coins, mark the color owned, close the window and accept the pick. Closing restores the HUD,
 * input and camera, then saves all save games.
 */
using UnityEngine;

public class ColorPickerWindow : AnimWindow
{

    /// <summary>
    /// Bound by SetColorPicker. The same object is also held in m_BaseFurniture, so shop data,
    /// costs and the current color read through either field come from one furniture.
    /// </summary>
    [HideInInspector]
    public FurnitureBehavior    oFurnitureCallback;

    /// <summary>
    /// Same reference as oFurnitureCallback, typed as the base class. It supplies shop data,
    /// upgrade cost, upgrade type and current color.
    /// </summary>
    private BaseFurniture       m_BaseFurniture;

    public GameObject           m_Go_Anchor;

    /// <summary>
    /// There is one arrow pair per layout: "3" and "4" belong to the large-device layouts, "Little"
    /// and "2" to the small-device ones. SetupBtns toggles all pairs together, whichever layout is
    /// visible.
    /// </summary>
    public GameObject           m_Btn_Top3;
    public GameObject           m_Btn_Bottom3;

    public GameObject           m_Btn_Top4;
    public GameObject           m_Btn_Bottom4;

    public GameObject           m_Btn_Top3_Little;
    public GameObject           m_Btn_Bottom3_Little;

    public GameObject           m_Btn_Top2;
    public GameObject           m_Btn_Bottom2;

    public GameObject           m_2Colors_Little;
    public GameObject           m_3Colors_Little;

    public GameObject           m_3Colors;
    public GameObject           m_4Colors;

    public MenuButton           m_ButtonUpgrade;
    public UILabel              m_CostUpgrade;

    public GameObject           m_BonusTime;
    public GameObject           m_BonusCoins;

    public MenuButton           m_ButtonUpgrade_Little;
    public UILabel              m_CostUpgrade_Little;
    public GameObject           m_BonusTime_Little;
    public GameObject           m_BonusCoins_Little;

    /// <summary>
    /// Slot displays per layout. Their Length sets how many shop entries SetupColors maps from the
    /// scroll offset, and it has to match the slot count ShowNextBtn assumes for that layout (2, 3,
    /// 3 or 4).
    /// </summary>
    public ColorDisplay[]       m_ColorsDisplay2_Little;
    public ColorDisplay[]       m_ColorsDisplay3_Little;

    public ColorDisplay[]       m_ColorsDisplay3;
    public ColorDisplay[]       m_ColorsDisplay4;

    public UILabel              m_UpgradeLabel;

    /// <summary>
    /// Index of the shop entry shown in the first slot. Click_Top and Click_Bottom move it by one,
    /// SetupBtns hides the up arrows at 0, and ShowNextBtn hides the down arrows once the last slot
    /// reaches the end of the list.
    /// </summary>
    private int                 m_CurrentFirstColor;
    /// <summary>
    /// True while the furniture is not upgraded. SetupScreen sets it false once IsUpgrade is true
    /// and nothing here sets it back; the change switches to the layout with one more color slot
    /// and raises the slot counts used in ShowNextBtn.
    /// </summary>
    private bool                m_UpgradeShow   = true;

    public void SetColorPicker( FurnitureBehavior _Furniture )
    {
        oFurnitureCallback = _Furniture;
        oFurnitureCallback.StartPicker( );

        m_BaseFurniture = oFurnitureCallback;
    }

    public void Click_OK( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );

        CloseWindow( false );

        // Set same color back.
        oFurnitureCallback.CancelPicker( );
    }

    public void Click_Cancel( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );

        CloseWindow( false );

        // Set same color back.
        oFurnitureCallback.CancelPicker( );
    }

    public void Click_Upgrade( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_upgrade );

        oFurnitureCallback.Upgrade( );
        // m_CostUpgrade is read after Upgrade has run, so the deduction uses whatever value the
        // furniture holds after the upgrade.
        ProgressionManager.Instance.Coins   -= m_BaseFurniture.m_CostUpgrade;
        // SetupScreen rereads IsUpgrade, so if the upgrade sets it, the window swaps to the wider
        // layout at once.
        SetupScreen( );
    }

    /// <summary>
    /// Buys the color in slot 0. Slots map to shop entries through GetColorID, so slot 0 at offset
    /// 2 buys entry 2; the other buy handlers repeat these steps for slots 1 to 3.
    /// </summary>
    public void Click_Color00( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_buy );

        // FurnitureAdded is incremented only when the furniture was not yet active, so repeat
        // purchases on active furniture don't count again.
        if ( !oFurnitureCallback.IsActive )
        {
            ProgressionManager.Instance.FurnitureAdded++;
        }

        // The balance is not checked here; SetupColor enables the buy button only when Coins is at
        // least this cost.
        ProgressionManager.Instance.Coins                       -= m_BaseFurniture.m_ShopData[ GetColorID( 0 ) ].m_Cost;

        oFurnitureCallback.UpdateColor( ColorManager.Instance.GetColor( m_BaseFurniture.m_ShopData[ GetColorID( 0 ) ].m_ColorID ) );

        // Marking the entry owned means SetupColor draws it without a buy button on the next
        // refresh.
        m_BaseFurniture.m_ShopData[ GetColorID( 0 ) ].Owned    = true;

        m_BaseFurniture.EquipOnlyOne( m_BaseFurniture.m_ShopData[ GetColorID( 0 ) ].m_ColorID );

        // The window starts closing before AcceptPicker confirms the color, the same order the OK
        // and cancel handlers use with CancelPicker.
        CloseWindow( false );

        oFurnitureCallback.AcceptPicker( );
    }

    public void Click_Color01( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_buy );
        
        if ( !oFurnitureCallback.IsActive )
        {
            ProgressionManager.Instance.FurnitureAdded++;
        }

        ProgressionManager.Instance.Coins                       -= m_BaseFurniture.m_ShopData[ GetColorID( 1 ) ].m_Cost;

        oFurnitureCallback.UpdateColor( ColorManager.Instance.GetColor( m_BaseFurniture.m_ShopData[ GetColorID( 1 ) ].m_ColorID ) );
        
        m_BaseFurniture.m_ShopData[ GetColorID( 1 ) ].Owned    = true;

        m_BaseFurniture.EquipOnlyOne( m_BaseFurniture.m_ShopData[ GetColorID( 1 ) ].m_ColorID );

        CloseWindow( false );

        oFurnitureCallback.AcceptPicker( );
    }

    public void Click_Color02( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_buy );
        
        if ( !oFurnitureCallback.IsActive )
        {
            ProgressionManager.Instance.FurnitureAdded++;
        }

        ProgressionManager.Instance.Coins                       -= m_BaseFurniture.m_ShopData[ GetColorID( 2 ) ].m_Cost;

        oFurnitureCallback.UpdateColor( ColorManager.Instance.GetColor( m_BaseFurniture.m_ShopData[ GetColorID( 2 ) ].m_ColorID ) );
        
        m_BaseFurniture.m_ShopData[ GetColorID( 2 ) ].Owned    = true;

        m_BaseFurniture.EquipOnlyOne( m_BaseFurniture.m_ShopData[ GetColorID( 2 ) ].m_ColorID );

        CloseWindow( false );

        oFurnitureCallback.AcceptPicker( );
    }

    public void Click_Color03( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );

        if ( !oFurnitureCallback.IsActive )
        {
            ProgressionManager.Instance.FurnitureAdded++;
        }

        ProgressionManager.Instance.Coins                       -= m_BaseFurniture.m_ShopData[ GetColorID( 3 ) ].m_Cost;

        oFurnitureCallback.UpdateColor( ColorManager.Instance.GetColor( m_BaseFurniture.m_ShopData[ GetColorID( 3 ) ].m_ColorID ) );

        m_BaseFurniture.m_ShopData[ GetColorID( 3 ) ].Owned    = true;

        m_BaseFurniture.EquipOnlyOne( m_BaseFurniture.m_ShopData[ GetColorID( 3 ) ].m_ColorID );

        CloseWindow( false );

        oFurnitureCallback.AcceptPicker( );
    }

    /// <summary>
    /// Tints the furniture with the slot's color without spending coins. Only an owned color is
    /// also accepted and equipped; an unowned one is just shown until OK or cancel calls
    /// CancelPicker. SetupColors then redraws so the highlight frame follows the new current color.
    /// </summary>
    public void Click_Preview_Color00( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );

        oFurnitureCallback.UpdateColor( ColorManager.Instance.GetColor( m_BaseFurniture.m_ShopData[ GetColorID( 0 ) ].m_ColorID ) );

        if ( m_BaseFurniture.m_ShopData[ GetColorID( 0 ) ].Owned )
        {
            oFurnitureCallback.AcceptPicker( );

            m_BaseFurniture.EquipOnlyOne( m_BaseFurniture.m_ShopData[ GetColorID( 0 ) ].m_ColorID );
        }

        SetupColors( );
    }

    public void Click_Preview_Color01( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );

        oFurnitureCallback.UpdateColor( ColorManager.Instance.GetColor( m_BaseFurniture.m_ShopData[ GetColorID( 1 ) ].m_ColorID ) );

        if ( m_BaseFurniture.m_ShopData[ GetColorID( 1 ) ].Owned )
        {
            oFurnitureCallback.AcceptPicker( );

            m_BaseFurniture.EquipOnlyOne( m_BaseFurniture.m_ShopData[ GetColorID( 1 ) ].m_ColorID );
        }

        SetupColors( );
    }

    public void Click_Preview_Color02( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );

        oFurnitureCallback.UpdateColor( ColorManager.Instance.GetColor( m_BaseFurniture.m_ShopData[ GetColorID( 2 ) ].m_ColorID ) );

        if ( m_BaseFurniture.m_ShopData[ GetColorID( 2 ) ].Owned )
        {
            oFurnitureCallback.AcceptPicker( );

            m_BaseFurniture.EquipOnlyOne( m_BaseFurniture.m_ShopData[ GetColorID( 2 ) ].m_ColorID );
        }

        SetupColors( );
    }

    public void Click_Preview_Color03( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );

        oFurnitureCallback.UpdateColor( ColorManager.Instance.GetColor( m_BaseFurniture.m_ShopData[ GetColorID( 3 ) ].m_ColorID ) );

        if ( m_BaseFurniture.m_ShopData[ GetColorID( 3 ) ].Owned )
        {
            oFurnitureCallback.AcceptPicker( );

            m_BaseFurniture.EquipOnlyOne( m_BaseFurniture.m_ShopData[ GetColorID( 3 ) ].m_ColorID );
        }

        SetupColors( );
    }

    /// <summary>
    /// There is no bound check here; SetupBtns hides the up arrows at offset 0, and that is what
    /// keeps the offset from going negative.
    /// </summary>
    public void Click_Top( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_arrows );

        m_CurrentFirstColor--;

        SetupBtns( );
        SetupColors( );
    }

    /// <summary>
    /// The down arrows are visible only while ShowNextBtn finds entries beyond the last slot, which
    /// caps this increment.
    /// </summary>
    public void Click_Bottom( )
    {
        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_arrows );

        m_CurrentFirstColor++;

        SetupBtns( );
        SetupColors( );
    }

    /// <summary>
    /// The HUD is hidden through HUDWindow when one exists and otherwise through MainMenuWindow;
    /// OnFadeOutStart makes the same choice with true to bring it back.
    /// </summary>
    protected override void Awake( )
    {
        if ( HUDWindow.Instance != null )
        {
            HUDWindow.Instance.ActivateHUD( false, true );
        }
        else
        {
            MainMenuWindow.Instance.ActivateHUD( false, true );
        }

        base.Awake( );
    }

    protected override void Start( )
    {
        base.Start( );

        FabricManager.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_poppup_in );

        m_UpgradeLabel.text     = LocalizationManager.Instance.GetString( "ID_Shop_Upgrade" );

        SetupScreen( );
    }

    /// <summary>
    /// This runs when the closing fade ends, whichever handler closed the window, so input, camera
    /// follow and the save all happen after a buy or cancel has already been applied.
    /// </summary>
    public override void OnFadeOutComplete( )
    {
        base.OnFadeOutComplete( );

        InputManager.Instance.DetectionEnable       = true;
        CameraManager.Instance.bFollowInput         = true;
        CameraManager.Instance.StopAutoPanTarget( );

        SaveGameManager.Instance.SaveAllSaveGame( );
    }

	/// <summary>
	/// The back key is routed to Click_OK and reported with true after the window starts closing.
	/// </summary>
	override public bool OnBackButton( )
	{
        Click_OK( );

		return ( true );
	}

    public override void OnFadeOutStart( )
    {
        base.OnFadeOutStart( );

        if ( HUDWindow.Instance != null )
        {
            HUDWindow.Instance.ActivateHUD( true, true );
        }
        else
        {
            MainMenuWindow.Instance.ActivateHUD( true, true );
        }
    }

    /// <summary>
    /// Maps a slot position to a shop index and wraps sums past the end back to the start. With 2
    /// entries and 3 slots, position 2 gives l_Dif 0 and index 0, so slot 2 repeats entry 0; a sum
    /// of 3 would give l_Dif -1 and index 1. The result is a valid index only while offset plus
    /// position is below twice Count.
    /// </summary>
    private int GetColorID( int _pos )
    {
        if ( m_CurrentFirstColor + ( _pos ) < oFurnitureCallback.m_ShopData.Count )
        {
            return ( m_CurrentFirstColor + ( _pos ) );
        }
        else
        {
            int     l_Dif   = m_BaseFurniture.m_ShopData.Count - ( m_CurrentFirstColor + _pos );

            return ( -l_Dif );
        }
    }

    /// <summary>
    /// Layout rule: on large devices m_3Colors shows while the upgrade panel is shown and m_4Colors
    /// after it, while small devices use m_2Colors_Little and m_3Colors_Little the same way. The
    /// two roots of the other device size are always hidden.
    /// </summary>
    private void SetupScreen( )
    {
        if ( oFurnitureCallback.IsUpgrade )
        {
            m_UpgradeShow   = false;
        }

        if ( ApplicationManager.m_LittleDevice == false )
        {
            if ( m_UpgradeShow == false )
            {
                m_3Colors.SetActive( false );
                m_4Colors.SetActive( true );
            }
            else
            {
                m_3Colors.SetActive( true );
                m_4Colors.SetActive( false );
            }

            m_2Colors_Little.SetActive( false );
            m_3Colors_Little.SetActive( false );
        }
        else
        {
            if ( m_UpgradeShow == false )
            {
                m_2Colors_Little.SetActive( false );
                m_3Colors_Little.SetActive( true );
            }
            else
            {
                m_2Colors_Little.SetActive( true );
                m_3Colors_Little.SetActive( false );
            }

            m_3Colors.SetActive( false );
            m_4Colors.SetActive( false );
        }

        // SetupColors and SetupBtns both read m_UpgradeShow, so they must run after the flag is
        // updated above.
        SetupColors( );
        SetupBtns( );
    }

    /// <summary>
    /// Besides the arrows, this refreshes the upgrade cost labels, the upgrade button state and
    /// which bonus icon shows. It runs from SetupScreen and from both arrow handlers.
    /// </summary>
    private void SetupBtns( )
    {
        if ( m_CurrentFirstColor == 0 )
        {
            m_Btn_Top3.SetActive( false );
            m_Btn_Top4.SetActive( false );
            m_Btn_Top3_Little.SetActive( false );
            m_Btn_Top2.SetActive( false );
        }
        else
        {
            m_Btn_Top3.SetActive( true );
            m_Btn_Top4.SetActive( true );
            m_Btn_Top3_Little.SetActive( true );
            m_Btn_Top2.SetActive( true );
        }

        if ( ShowNextBtn( ) )
        {
            m_Btn_Bottom3.SetActive( true );
            m_Btn_Bottom4.SetActive( true );
            m_Btn_Bottom3_Little.SetActive( true );
            m_Btn_Bottom2.SetActive( true );
        }
        else
        {
            m_Btn_Bottom3.SetActive( false );
            m_Btn_Bottom4.SetActive( false );
            m_Btn_Bottom3_Little.SetActive( false );
            m_Btn_Bottom2.SetActive( false );
        }

        m_CostUpgrade.text          = m_BaseFurniture.m_CostUpgrade.ToString( );
        m_CostUpgrade_Little.text   = m_BaseFurniture.m_CostUpgrade.ToString( );

        // The upgrade buttons are only ever disabled here: for inactive furniture, or when the
        // cost exceeds Coins. No branch enables them, so otherwise they keep the state they
        // already had.
        if ( oFurnitureCallback.IsActive == false )
        {
            m_ButtonUpgrade.SetEnabled( false );
            m_ButtonUpgrade_Little.SetEnabled( false );
        }
        else if ( m_BaseFurniture.m_CostUpgrade > ProgressionManager.Instance.Coins )
        {
            m_ButtonUpgrade.SetEnabled( false );
            m_ButtonUpgrade_Little.SetEnabled( false );
        }

        // Only one bonus icon stays visible: BONUS_TIME hides the coin icons, and any other
        // upgrade type hides the time icons.
        if ( m_BaseFurniture.m_TypeUpgrade != UpgradeManager.TYPE.BONUS_TIME )
        {
            m_BonusTime.SetActive( false );
            m_BonusTime_Little.SetActive( false );
        }
        else
        {
            m_BonusCoins.SetActive( false );
            m_BonusCoins_Little.SetActive( false );
        }
    }

    /// <summary>
    /// True when at least one entry lies beyond the visible slots, that is, offset plus slot count
    /// is below Count; the slot count is 3 or 4 on large devices and 2 or 3 on small ones,
    /// depending on m_UpgradeShow. With 5 entries and 3 slots, offset 1 gives true (4 &lt; 5) and
    /// offset 2 gives false (5 &lt; 5 fails), so scrolling stops with entries 2 to 4 shown.
    /// </summary>
    private bool ShowNextBtn( )
    {
        bool    l_Value     = false;
        
        if ( ApplicationManager.m_LittleDevice == false )
        {
            if ( ( m_UpgradeShow && m_CurrentFirstColor + 3 < m_BaseFurniture.m_ShopData.Count ) || ( !m_UpgradeShow && m_CurrentFirstColor + 4 < m_BaseFurniture.m_ShopData.Count ) )
            {
                l_Value = true;
            }
        }
        else
        {
            if ( ( m_UpgradeShow && m_CurrentFirstColor + 2 < m_BaseFurniture.m_ShopData.Count ) || ( !m_UpgradeShow && m_CurrentFirstColor + 3 < m_BaseFurniture.m_ShopData.Count ) )
            {
                l_Value = true;
            }
        }


        return ( l_Value );
    }

    /// <summary>
    /// Fills the display array of the active layout: slot i shows shop entry GetColorID(i) and is
    /// flagged current when its resolved color equals the furniture's m_CurrentColor. That flag is
    /// how the highlighted frame follows previews and purchases.
    /// </summary>
    private void SetupColors( )
    {
        // Reassigned in every iteration, so one slot's flag never carries over to the next.
        bool    l_Current   = false;

        if ( ApplicationManager.m_LittleDevice == false )
        {
            if ( m_UpgradeShow == true )
            {
                for ( int i = 0; i < m_ColorsDisplay3.Length; i++ )
                {
                    ColorDisplay                        l_Colo      = m_ColorsDisplay3[ i ];
                    ColorManager.COLORS                 l_Id        = m_BaseFurniture.m_ShopData[ GetColorID( i ) ].m_ColorID;
                    BaseFurniture.ShopData              l_Data      = m_BaseFurniture.m_ShopData[ GetColorID( i ) ];

                    if ( m_BaseFurniture.m_CurrentColor == ColorManager.Instance.GetColor( l_Id ) )
                    {
                        l_Current   = true;
                    }
                    else
                    {
                        l_Current   = false;
                    }

                    SetupColor( l_Colo, l_Id, l_Data, l_Current );
                }
            }
            else
            {
                for ( int i = 0; i < m_ColorsDisplay4.Length; i++ )
                {
                    ColorDisplay                        l_Colo      = m_ColorsDisplay4[ i ];
                    ColorManager.COLORS                 l_Id        = m_BaseFurniture.m_ShopData[ GetColorID( i ) ].m_ColorID;
                    BaseFurniture.ShopData              l_Data      = m_BaseFurniture.m_ShopData[ GetColorID( i ) ];

                    if ( m_BaseFurniture.m_CurrentColor == ColorManager.Instance.GetColor( l_Id ) )
                    {
                        l_Current   = true;
                    }
                    else
                    {
                        l_Current   = false;
                    }

                    SetupColor( l_Colo, l_Id, l_Data, l_Current );
                }
            }
        }
        else
        {
            if ( m_UpgradeShow == true )
            {
                for ( int i = 0; i < m_ColorsDisplay2_Little.Length; i++ )
                {
                    ColorDisplay                        l_Colo      = m_ColorsDisplay2_Little[ i ];
                    ColorManager.COLORS                 l_Id        = m_BaseFurniture.m_ShopData[ GetColorID( i ) ].m_ColorID;
                    BaseFurniture.ShopData              l_Data      = m_BaseFurniture.m_ShopData[ GetColorID( i ) ];

                    if ( m_BaseFurniture.m_CurrentColor == ColorManager.Instance.GetColor( l_Id ) )
                    {
                        l_Current   = true;
                    }
                    else
                    {
                        l_Current   = false;
                    }

                    SetupColor( l_Colo, l_Id, l_Data, l_Current );
                }
            }
            else
            {
                for ( int i = 0; i < m_ColorsDisplay3_Little.Length; i++ )
                {
                    ColorDisplay                        l_Colo      = m_ColorsDisplay3_Little[ i ];
                    ColorManager.COLORS                 l_Id        = m_BaseFurniture.m_ShopData[ GetColorID( i ) ].m_ColorID;
                    BaseFurniture.ShopData              l_Data      = m_BaseFurniture.m_ShopData[ GetColorID( i ) ];

                    if ( m_BaseFurniture.m_CurrentColor == ColorManager.Instance.GetColor( l_Id ) )
                    {
                        l_Current   = true;
                    }
                    else
                    {
                        l_Current   = false;
                    }

                    SetupColor( l_Colo, l_Id, l_Data, l_Current );
                }
            }
        }
    }

    /// <summary>
    /// Owned entries hide and disable the buy button and show the preview icon unless equipped.
    /// Unowned entries show their price and the buy button, enabled only when Coins is at least the
    /// cost, and always show the preview icon.
    /// </summary>
    private void SetupColor( ColorDisplay _colorDisplay, ColorManager.COLORS _color, BaseFurniture.ShopData _data, bool _current )
    {
        _colorDisplay.m_ColorSprite.color       = ColorManager.Instance.GetColor( _color );

        if ( _current == false )
        {
            _colorDisplay.m_FrameSprite.spriteName   = "frameUnpack";
        }
        else
        {
            _colorDisplay.m_FrameSprite.spriteName   = "frameUnpackOn";
        }

        if ( _data.Owned )
        {
            _colorDisplay.m_Button_Buy.SetEnabled( false );
            _colorDisplay.m_Button_Buy_GO.SetActive( false );

            if ( _data.Equipped == false )
            {
                _colorDisplay.m_IconPreview.SetActive( true );
            }
            else
            {
                _colorDisplay.m_IconPreview.SetActive( false );
            }
        }
        else
        {
            // The cost text is written only for unowned entries, the only case where the buy
            // button group is shown.
            _colorDisplay.m_Cost.text               = _data.m_Cost.ToString( );

            _colorDisplay.m_Button_Buy_GO.SetActive( true );

            if ( ProgressionManager.Instance.Coins < _data.m_Cost )
            {
                _colorDisplay.m_Button_Buy.SetEnabled( false );
            }
            else
            {
                _colorDisplay.m_Button_Buy.SetEnabled( true );
            }

            _colorDisplay.m_IconPreview.SetActive( true );
        }
    }

    /// <summary>
    /// Furniture that is not yet active gets the first-tap tutorial and active furniture gets the
    /// upgrade one; either opens only after the opening fade has finished.
    /// </summary>
    public override void OnFadeInComplete()
    {
        base.OnFadeInComplete();

        if ( !oFurnitureCallback.IsActive )
        {
            TutorialManager.Instance.OpenTutorial( TutorialManager.TUTORIAL_ID.First_Time_Tap_New_Item );
        }
        else
        {
            TutorialManager.Instance.OpenTutorial( TutorialManager.TUTORIAL_ID.Can_Upgrade );
        }
    }
}
