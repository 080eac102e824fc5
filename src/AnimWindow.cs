/*
 * Base window that plays a legacy Animation clip named after m_AnimIn when it starts, and on small
 * devices applies size, position, anchor and sprite overrides set up in the inspector. Its intro
 * and outro update hooks poll the Animation. When the in-clip stops, OnFadeInComplete moves the
 * state machine to E_IDLE. When the out-clip stops, OnFadeOutComplete removes the window from
 * WindowsManager by m_WindowID_ID. CloseWindow enters E_OUTRO and then either finishes at once or
 * starts the out-clip. Subclasses override the four virtual fade callbacks and call base to keep
 * this flow.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimWindow : Window
{
	/// <summary>
	/// Each member name is passed through ToString to Animation.Play, so every non-None name must
	/// match a clip on this object's Animation component.
	/// </summary>
	public enum ANIM_IN
	{
		None = 0,
		CommunWindowIN
	}
	
	public enum ANIM_OUT
	{
		None = 0,
		CommunWindowOUT,
	}
	
	public ANIM_IN	m_AnimIn;
	public ANIM_OUT	m_AnimOut;
	
	public	WindowID.ID		m_WindowID_ID;
	
	protected Animation	m_Animation;
	
	[HideInInspector]public List<LabelToChange> m_ListLabelToChange;
	[HideInInspector]public List<TransformToChange> m_ListTransformToChange;
	[HideInInspector]public List<AnchorToChange> m_ListAnchorToChange;
	[HideInInspector]public List<SpriteToChange> m_ListSpriteToChange;
	
	protected override void Start()
	{
		base.Start();
		m_Animation = animation;
		if(m_AnimIn != ANIM_IN.None)
		{
			m_Animation.Play(m_AnimIn.ToString());
			OnFadeInStart();
		}
		
		// The overrides are applied once at start, and only when ApplicationManager.m_LittleDevice
		// is set; a null list is skipped.
		if(ApplicationManager.m_LittleDevice)
		{
			// Labels 
			if(m_ListLabelToChange != null)
			{
				foreach(LabelToChange _item in m_ListLabelToChange)
				{
					_item.MakeChange();
				}
			}
				
			//Transforms
			if(m_ListTransformToChange != null)
			{
				foreach(TransformToChange _item in m_ListTransformToChange)
				{
					_item.MakeChange();
				}
			}
			
			//anchors
			if(m_ListAnchorToChange != null)
			{
				foreach(AnchorToChange _item in m_ListAnchorToChange)
				{
					_item.MakeChange();
				}
			}
			
			// Sprites 
			if(m_ListSpriteToChange != null)
			{
				foreach(SpriteToChange _item in m_ListSpriteToChange)
				{
					_item.MakeChange();
				}
			}
		}
	}
	
	[System.Serializable]
	public class LabelToChange
	{
		public UILabel	m_Label;
		public int		m_SizeLittleDevice;
		
		public void MakeChange()
		{
			m_Label.fontSize = m_SizeLittleDevice;
		}
	}
	
	[System.Serializable]
	public class AnchorToChange
	{
		public UIAnchor	m_Anchor;
		public Vector2	m_SizeLittleDevice;
		
		public void MakeChange()
		{
			m_Anchor.pixelOffset = m_SizeLittleDevice;
			// This clears runOnlyOnce so the anchor keeps applying the new pixel offset instead of
			// running a single time.
			m_Anchor.runOnlyOnce = false;
		}
	}
	
	[System.Serializable]
	public class SpriteToChange
	{
		public UISprite	m_Sprite;
		public int		m_Height;
		public int		m_Width;
		
		public void MakeChange()
		{
			m_Sprite.height = m_Height;
			m_Sprite.width = m_Width;
		}
	}
	
	[System.Serializable]
	public class TransformToChange
	{
		public Transform	m_GO;
		public Vector3		m_SizeLittleDevice;
		public Vector3		m_PosLittleDevice;
		public void MakeChange()
		{
			m_GO.localScale = m_SizeLittleDevice;
			// A zero m_PosLittleDevice means the position is left as it is, so this override
			// cannot move a transform to the local origin; the scale is always replaced.
			if(m_PosLittleDevice != Vector3.zero)
			{
				m_GO.localPosition = m_PosLittleDevice;
			}
		}
	}
	
	protected override void	StateIntro_Update()
	{
		base.StateIntro_Update();

		if(m_AnimIn != ANIM_IN.None && m_Animation.isPlaying == false)
		{
			OnFadeInComplete();
		}
	}
	
	protected override void	StateOutro_Update()
	{
		base.StateOutro_Update();
		
		if(m_AnimOut != ANIM_OUT.None && m_Animation.isPlaying == false)
		{
			OnFadeOutComplete();
		}
	}
	
	public virtual void OnFadeInStart() {}
	
	public virtual void OnFadeInComplete()
	{
		m_SM.SetState(SMAnimWindow.eStateAnimWindow.E_IDLE);
	}
	
	public virtual void OnFadeOutStart() {}
	
	public virtual void OnFadeOutComplete()
	{
		Singleton<WindowsManager>.Instance.RemoveWindow(m_WindowID_ID);		
	}
	
	public virtual void CloseWindow(bool _instant = false)
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_poppup_out);
		
		m_SM.SetState(SMAnimWindow.eStateAnimWindow.E_OUTRO);
		// An instant close removes the window straight away, without playing an out-clip or
		// calling OnFadeOutStart.
		if(_instant == true)
		{
			OnFadeOutComplete();
		}
		else
		{
			if(m_AnimOut != ANIM_OUT.None)
			{	
				m_Animation.Play(m_AnimOut.ToString());
				OnFadeOutStart();
			}
		}
		
	}
	
	public override bool OnBackButton()
	{
		// Only group-0 windows that are in E_IDLE close on back, and the method returns true in
		// every case.
		if(m_Group == 0)
		{
			if(m_SM.CurrentState == (int)SMAnimWindow.eStateAnimWindow.E_IDLE)
			{
				CloseWindow();
			}
		}
		
		return true;
	}
}
