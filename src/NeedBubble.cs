/*
 * Keeps a screen-space HUD bubble pinned over a world target and shows which need or prompt a
 * character has. PushNeed sets the target, the owning character and the icon; LateUpdate then
 * projects the target through the gameplay camera into the HUD camera each frame. Tapping raises
 * the bubble's panel depth through HUDWindow's TopNeedBubble, and Tap forwards to the character.
 * Remove plays the exit animation and destroys the object.
 */
using UnityEngine;
public class NeedBubble : MonoBehaviour
{	
	#region PRIVATE MEMBERS	
	Transform _transform;	
	Transform _oTarget;
	
	Camera _WorldCam;
	Camera _HudCam;
	
	UIButton _UIButton;
	
	public Vector3 _oOffset;
	// for clicker
	Vector3 oWorldPos;
	Vector3 oScreenPos;
	Vector3 oLastPos;
	
	public UISprite 		m_BgSprite;
	public UISprite 		m_IcoSprite;
	
	public UISprite 		m_IcoArrowSprite;	
	
	/// <summary>
	/// Extra world offset for special cases; PushNeed resets it to zero and sets it only for a Pool
	/// destination.
	/// </summary>
	Vector3 				_oPrivateOffset = Vector3.zero;
	
	UIPanel					m_UIPanel;
	
	/// <summary>
	/// Panel depth: -20 is the resting value and -10 the raised value set by HudTap.
	/// </summary>
	int						mDepth = -20;
	
	public GameObject 		m_Ico;
	
	public GameObject 		m_IcoArrow;
	public GameObject		m_IcoCoin;
	
	Animation 				m_Animation;
	bool					m_Removed = false;
	
	CharacterBehavior 		m_Character;
	ItemsManager.TYPE 		m_NeedType;
	#endregion
	
	#region MEMBERS
	/// <summary>
	/// The setter also pushes the value to the UIPanel, so it relies on Awake having cached
	/// m_UIPanel.
	/// </summary>
	public int Depth{
		get{return mDepth;}
		set{mDepth = value;
			m_UIPanel.depth = mDepth;
		}
	}
	#endregion
	#region MONOBEHAVIOUR	
	void Awake()
	{		
		m_Animation = animation;
		_transform = transform;
		
		_UIButton = gameObject.GetComponent<UIButton>();
		_HudCam = Singleton<WindowsManager>.Instance.GetDisplayInfoByIndex(0, false).m_Camera;
		_WorldCam = Singleton<GameplayManager>.Instance.m_GameplayCam.camera;
		
		m_UIPanel = gameObject.GetComponent<UIPanel>();
		m_UIPanel.depth = -20;
	}
	
	void Start()
	{
		m_Animation.Play("NeedBubbleIN");
	}
	
	/// <summary>
	/// The object is destroyed by whichever comes first: Update seeing that the exit animation has
	/// finished, or the 2 second invoke.
	/// </summary>
	public void Remove()
	{
		m_Animation.Play("NeedBubbleOUT");
		m_Removed = true;
		// after 2sec destroy
		Invoke("DestroyObject", 2f);
	}
	void Update()
	{
		if(m_Removed)
		{
			if(!m_Animation.isPlaying)
			{
				Destroy(gameObject);
			}
		}
	}
	/// <summary>
	/// Requires PushNeed to have set _oTarget first. Projects the target plus both offsets to a
	/// screen point with the world camera, converts that to a HUD-camera world point, then zeroes
	/// local z so the bubble sits flat on its parent's plane.
	/// </summary>
	void LateUpdate(){
		oWorldPos = _WorldCam.WorldToScreenPoint(_oTarget.position + _oOffset + _oPrivateOffset);
		oScreenPos = _HudCam.ScreenToWorldPoint(oWorldPos);
		_transform.position = oScreenPos;
		oLastPos = _transform.localPosition; oLastPos.z = 0; 
		_transform.localPosition = oLastPos;
	}
	#endregion


	/// <summary>
	/// Changes something only for a Destination bubble: a green arrow when accurate, the big arrow
	/// otherwise.
	/// </summary>
	public void AccurateDestination(bool bAccurate){
		if(m_NeedType == ItemsManager.TYPE.Destination)
		{
			if(bAccurate)
				m_IcoArrowSprite.spriteName = "icoArrowGreen";
			else
				m_IcoArrowSprite.spriteName = "icoArrow_Big";
		}
	}
	#region EVENTS
	/// <summary>
	/// Sends the previous top bubble back to -20 and raises this one to -10, so only one bubble is
	/// raised at a time.
	/// </summary>
	public void HudTap(){
		// setBottomChar
		if(HUDWindow.Instance.TopNeedBubble != null){
			HUDWindow.Instance.TopNeedBubble.Depth = -20;
		}
		HUDWindow.Instance.TopNeedBubble = this;
		Depth = -10;
	}
	#endregion
	#region PUBLIC MEMBERS
	/// <summary>
	/// Resets the icon objects, the green background, full alpha and the enabled button before the
	/// switch, so each push starts from the same state; types not listed keep the previous icon
	/// sprite name.
	/// </summary>
	public void PushNeed(Transform _Target, ItemsManager.TYPE _ItemType, CharacterBehavior _Character)
	{
		m_Character = _Character;
		m_IcoArrow.SetActive(false);
		m_IcoCoin.SetActive(false);
		m_Ico.SetActive(true);
		
		m_BgSprite.spriteName = "bubbleGreen";
		m_BgSprite.alpha = 1;
		_UIButton.enabled = true;
		
		_oTarget = _Target;
		_oPrivateOffset = Vector3.zero;
		
		m_NeedType = _ItemType;
		
		switch(_ItemType)
		{
		case ItemsManager.TYPE.Bath:
			m_IcoSprite.spriteName = "icoBath";
			break;
		case ItemsManager.TYPE.Pool:
			m_IcoSprite.spriteName = "icoPool";
			break;
		case ItemsManager.TYPE.BathroomSink:
			m_IcoSprite.spriteName = "icoMirror";
			break;
		case ItemsManager.TYPE.Bed:
			m_IcoSprite.spriteName = "icoBed";
			break;
		case ItemsManager.TYPE.Bike:
			m_IcoSprite.spriteName = "icoElliptical";
			break;
		case ItemsManager.TYPE.BookShelf:
			m_IcoSprite.spriteName = "icoBookcase";
			break;
		case ItemsManager.TYPE.DeskTV:
			m_IcoSprite.spriteName = "icoTV";
			break;
		case ItemsManager.TYPE.DiningTable:
			m_IcoSprite.spriteName = "icoDiningTable";
			break;
		case ItemsManager.TYPE.Elastic:
			m_IcoSprite.spriteName = "icoElastics";
			break;
		case ItemsManager.TYPE.Expresso:
			m_IcoSprite.spriteName = "icoEspresso";
			break;
		case ItemsManager.TYPE.Fridge:
			m_IcoSprite.spriteName = "icoFridge";
			break;
		case ItemsManager.TYPE.Outfit:
			m_IcoSprite.spriteName = "icoDressingRoom";
			break;
		case ItemsManager.TYPE.Oven:
			m_IcoSprite.spriteName = "icoStove";
			break;
		case ItemsManager.TYPE.PatioChair_1:
			m_IcoSprite.spriteName = "icoPatioChairs";
			break;
		case ItemsManager.TYPE.PatioChair_2:
			m_IcoSprite.spriteName = "icoParasolTable";
			break;
		case ItemsManager.TYPE.Shower:
			m_IcoSprite.spriteName = "icoShower";
			break;
		case ItemsManager.TYPE.SinkCounter:
			m_IcoSprite.spriteName = "icoSink";
			break;
		case ItemsManager.TYPE.Sofa_1:
			m_IcoSprite.spriteName = "icoBigCouch";
			break;
		case ItemsManager.TYPE.Sofa_2:
			m_IcoSprite.spriteName = "icoSmallCouch";
			break;
		case ItemsManager.TYPE.Weight:
			m_IcoSprite.spriteName = "icoWeight";
			break;
		// none shows a tap prompt on a pink bubble, and Reward swaps the icon for a coin on a
		// yellow bubble.
		case ItemsManager.TYPE.none:
			m_IcoSprite.spriteName = "icoTap";
			m_BgSprite.spriteName = "bubblePink";
			break;
		case ItemsManager.TYPE.Reward:
			m_Ico.SetActive(false);
			m_IcoCoin.SetActive(true);
			m_BgSprite.spriteName = "bubbleYellow";
			break;
		case ItemsManager.TYPE.Stereo:
			m_IcoSprite.spriteName = "icoStereo";
			break;
		case ItemsManager.TYPE.Flower:
			m_IcoSprite.spriteName = "icoFlowers";
			break;
		case ItemsManager.TYPE.Garden:
			m_IcoSprite.spriteName = "icoFlowers";
			break;
		// Destination shows only an arrow, hides the background and disables the button so it
		// can't be tapped; a Pool target is shifted by -10 on x and -15 on z.
		case ItemsManager.TYPE.Destination:			
			m_Ico.SetActive(false);

			m_IcoArrow.SetActive(true);
			m_IcoArrowSprite.spriteName = "icoArrow_Big";
			m_BgSprite.alpha = 0;
			_UIButton.enabled = false;
			
			FurnitureBehavior _Fur = _Target.GetComponent<FurnitureBehavior>();
			if(_Fur != null && _Fur._ItemType == ItemsManager.TYPE.Pool){
				_oPrivateOffset.x -= 10;
				_oPrivateOffset.z -= 15;
			}
			break;
		case ItemsManager.TYPE.Car:
			m_IcoSprite.spriteName = "icoCar";
			break;
		}
	}
	
	/// <summary>
	/// Does nothing when no character was pushed.
	/// </summary>
	public void Tap()
	{
		if(m_Character != null)
		{
			m_Character.TapNeed();
		}
	}
	#endregion
	
	void DestroyObject()
	{
		Destroy(gameObject);
	}
	
}
