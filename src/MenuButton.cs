//Description : Attach this script to a button widget GameObject and populate it's properties
//  This script accepts any widget with a Collider: NGUI UISprite, UILabel, GameObjects, etc.
//  If a UISprite is detected it will search for Normal, Hover, Pressed and Disabled sprite names and override the button's UISprite with a matching name
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the button's state on every listed widget by swapping its color, scale and sprite, in
/// response to the OnHover and OnPress messages that NGUI sends to an object with a collider. A
/// release while enabled plays the Click_Normal sounds and then calls each action's method by name
/// through SendMessage. OnClick is left empty, so the release handled in OnPress is what triggers
/// actions.
/// </summary>
public class MenuButton : MonoBehaviour {
    [System.Serializable]
    public class WidgetDelegate
    {
        /// <summary>
        /// Color and scale are applied to m_Target, while sprite swaps go to m_Sprite, so the two
        /// can be different widgets.
        /// </summary>
        public UIWidget m_Target;                  //Target NGUI Widget (UISprite, UILabel, UITexture)
        public UISprite m_Sprite;                  //If target is UISprite, this script will automaticly search for matching sprites from the following states
        public string m_NormalSprite;              //If empty this script will use the string defined in UISprite component
        public string m_HoverSprite;
        public string m_PressedSprite;
        public string m_DisabledSprite;

        public Color m_NormalColor = Color.white;  //Color for each button state
        public Color m_HoverColor = Color.white;
        public Color m_PressedColor = Color.white;
        public Color m_DisabledColor = Color.white;

        /// <summary>
        /// Overwritten in Start with the widget's own localScale. Each state scale below multiplies
        /// this value rather than replacing it.
        /// </summary>
        public Vector2 m_InitialScale = Vector2.one;
        public Vector2 m_NormalScale = Vector2.one;      //Scale for each button state
        public Vector2 m_HoverScale = Vector2.one;
        public Vector2 m_PressedScale = Vector2.one;
        public Vector2 m_DisabledScale = Vector2.one;

        public bool m_ColorAffected = true;        //Is this widget color affected by the button's states
        public bool m_ScaleAffected = true;        //Is this widget scale affected by the button's states
        public bool m_SpriteAffected = true;
    }
    [System.Serializable]
    public class ActionDelegate
    {
        public GameObject m_Target;               //Target Script that contains the method to call
        public string m_Method;                   //Method name to call, it follows the NGUI event notification system (Method accepted must be public and return nothing)
    }

    [System.Serializable]
    public class SoundDelegate
    {
        public MouseEvent m_MouseEvent;
        public FabricManagerID.SoundEvent m_SoundEvent = FabricManagerID.SoundEvent.NONE;
    }

    public enum MouseEvent
    {
        Click_Normal,
        Mouse_Hover,
        Mouse_Pressed,
        Click_Disabled
    }

    public List<WidgetDelegate>     m_Widgets = new List<WidgetDelegate>();
    public List<ActionDelegate>     m_Actions = new List<ActionDelegate>();
    public List<SoundDelegate>      m_SoundsOnClick = new List<SoundDelegate>();
    /// <summary>
    /// Changed only by SetEnabled, so calling SetEnabled(false) before Start makes Start apply the
    /// disabled color, scale and sprite.
    /// </summary>
    bool    m_Enabled = true;
    bool    m_CanClick = true;
    /// <summary>
    /// Reused by SetSize, which writes only x and y, so every scaled widget ends up with a z scale
    /// of 1.
    /// </summary>
    Vector3 m_TempScale = Vector3.one;

    void Start()
    {
        foreach (WidgetDelegate target in m_Widgets)
        {
            if (target.m_ColorAffected)
                target.m_Target.color = (m_Enabled) ? target.m_NormalColor : target.m_DisabledColor;

            target.m_InitialScale = target.m_Target.transform.localScale;
            // A zero axis would make every state scale multiply to zero and hide the widget, so
            // the initial scale falls back to one.
            if (target.m_InitialScale.x == 0.0f || target.m_InitialScale.y == 0.0f)
                target.m_InitialScale = Vector2.one;

            if (target.m_ScaleAffected)
            {
                if (m_Enabled)
                    SetSize(target, target.m_NormalScale);
                else
                    SetSize(target, target.m_DisabledScale);
            }

            if(target.m_Sprite && target.m_SpriteAffected)
            {
                // Only an empty name falls back to the sprite already on the UISprite, so a state
                // left blank keeps the original image.
                if(target.m_NormalSprite == string.Empty)
                    target.m_NormalSprite = target.m_Sprite.spriteName ;
                if(target.m_HoverSprite == string.Empty)
                    target.m_HoverSprite = target.m_Sprite.spriteName ;
                if(target.m_PressedSprite == string.Empty)
                    target.m_PressedSprite = target.m_Sprite.spriteName ;
                if(target.m_DisabledSprite == string.Empty)
                    target.m_DisabledSprite = target.m_Sprite.spriteName ;

                if (m_Enabled)
                    SetSprite(target.m_Sprite, target.m_NormalSprite);
                else
                    SetSprite(target.m_Sprite, target.m_DisabledSprite);

            }
        }
    }

    void OnHover(bool isOver)
    {
        if (m_Enabled)
        {
            // Hover only changes the look while enabled, so a disabled button keeps its disabled
            // look.
            foreach (WidgetDelegate target in m_Widgets)
            {
                if (target.m_ColorAffected)
                    target.m_Target.color = isOver ? target.m_HoverColor : target.m_NormalColor;

                if (target.m_ScaleAffected)
                {
                    if (isOver)
                        SetSize(target, target.m_HoverScale);
                    else
                        SetSize(target, target.m_NormalScale);
                }
                
                if(target.m_Sprite && target.m_SpriteAffected)
                {
                    if(isOver)
                        SetSprite(target.m_Sprite, target.m_HoverSprite);
                    else
                        SetSprite(target.m_Sprite, target.m_NormalSprite);
                }
            }
        }
    }

    /// <summary>
    /// Static, so it is shared by every MenuButton. It holds the button currently held down, or
    /// null after a release.
    /// </summary>
    static MenuButton m_ButtonDown = null;
    void OnPress(bool pressed)
    {
        if (m_Enabled)
        {
            // Tells InputManager that a UI control is held while pressed, and clears that flag on
            // release.
            Singleton<InputManager>.Instance.m_HotControl = pressed;

            // Set before the widgets update, so the m_CanClick check below sees this button as the
            // one being held.
            m_ButtonDown = pressed ? this : null;

            foreach (WidgetDelegate target in m_Widgets)
            {
                if (target.m_ColorAffected)
                    target.m_Target.color = pressed ? target.m_PressedColor : target.m_NormalColor;

                if (target.m_ScaleAffected)
                {
                    if (pressed)
                        SetSize(target, target.m_PressedScale);
                    else
                        SetSize(target, target.m_NormalScale);
                }

                if (target.m_Sprite && target.m_SpriteAffected)
                {
                    if (pressed)
                        SetSprite(target.m_Sprite, target.m_PressedSprite);
                    else
                        SetSprite(target.m_Sprite, target.m_NormalSprite);
                }
            }
            // m_CanClick becomes true after any press that arrives while enabled. A press while
            // disabled leaves it false, which blocks the actions until the next enabled press.
            if (pressed)
            {
                if (m_ButtonDown == null || m_ButtonDown == this)
                    m_CanClick = true;
                else
                    m_CanClick = false;
            }
            else
            {
                foreach (SoundDelegate target in m_SoundsOnClick)
                {
                    if ((target.m_MouseEvent == MouseEvent.Click_Normal && m_Enabled)
                        || (target.m_MouseEvent == MouseEvent.Click_Disabled && !m_Enabled))
                    {
                        Singleton<FabricManager>.Instance.PlaySFX_2D(target.m_SoundEvent);
                    }
                }
                // Actions fire on release. DontRequireReceiver means a target that lacks the
                // method is passed over without an error.
                if (m_Enabled && m_CanClick)
                {
                    foreach (ActionDelegate target in m_Actions)
                    {
                        target.m_Target.SendMessage(target.m_Method, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }

        } else
            m_CanClick = false;
    }

    void OnClick()
    {
    }   

    void SetSprite(UISprite i_Sprite, string i_SpriteName)
    {
        i_Sprite.spriteName = i_SpriteName ;
    }

    /// <summary>
    /// Example: an initial scale of (2, 3) and a hover scale of (1.1, 1.1) give a local scale of
    /// (2.2, 3.3, 1).
    /// </summary>
    void SetSize(WidgetDelegate i_Target, Vector2 i_Scale)
    {
        m_TempScale.x = i_Target.m_InitialScale.x * i_Scale.x;
        m_TempScale.y = i_Target.m_InitialScale.y * i_Scale.y;
        i_Target.m_Target.transform.localScale = m_TempScale;
    }

    //////////////////////////////////////////////////////////////////
    /// PUBLIC METHODS
    //////////////////////////////////////////////////////////////////
    public void SetEnabled(bool i_Enable)
    {
        m_Enabled = i_Enable;
        // Turning the collider off stops NGUI from sending hover and press messages while
        // disabled. The loop then applies the normal or disabled look at once.
        collider.enabled = i_Enable;
        foreach (WidgetDelegate target in m_Widgets)
        {
            if (target.m_ColorAffected)
                target.m_Target.color = i_Enable ? target.m_NormalColor : target.m_DisabledColor;

            if (target.m_ScaleAffected)
            {
                if (i_Enable)
                    SetSize(target, target.m_NormalScale);
                else
                    SetSize(target, target.m_DisabledScale);
            }

            if (target.m_Sprite && target.m_SpriteAffected)
            {
                if (i_Enable)
                    SetSprite(target.m_Sprite, target.m_NormalSprite);
                else
                    SetSprite(target.m_Sprite, target.m_DisabledSprite);
            }
        }
    }
}
