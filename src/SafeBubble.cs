/*
 * Pins a coin-count bubble above a safe on the HUD and shows or hides it as its count changes.
 * PushTarget must be called before LateUpdate, which projects the target through the world camera
 * into HUD space.
 */
using UnityEngine;

public class SafeBubble : MonoBehaviour {
	#region MEMBERS
	Transform _transform;	
	Transform _oTarget;
	
	Camera _WorldCam;
	Camera _HudCam;
	
	public Vector3 _oOffset;
	
	Vector3 oWorldPos;
	Vector3 oScreenPos;
	Vector3 oLastPos;
	
	public UILabel m_Coin_Blue;
	public UILabel m_Maxed;
	
	public UISprite m_SpriteBG;
	
	bool m_Showed;
	#endregion
	#region MONOBEHAVIOUR	
	void Awake()
	{
		_transform = transform;		
		
		_HudCam = Singleton<WindowsManager>.Instance.GetDisplayInfoByIndex(0, false).m_Camera;
		_WorldCam = Singleton<GameplayManager>.Instance.m_GameplayCam.camera;
	}
	
	public void Show(bool _show)
	{
		m_Showed = _show;
		if(!_show)
			animation.Play("ButtonSizeOUT");
		else 
			animation.Play("ButtonSizeIN");
	}	
	
	void LateUpdate(){
		oWorldPos = _WorldCam.WorldToScreenPoint(_oTarget.position + _oOffset);
		oScreenPos = _HudCam.ScreenToWorldPoint(oWorldPos);
		_transform.position = oScreenPos;
		oLastPos = _transform.localPosition; oLastPos.z = 0; 
		_transform.localPosition = oLastPos;
	}
	#endregion
	

	#region PUBLIC
	
	public void PushTarget(Transform _Target){
		_oTarget = _Target;
	}
	/// <summary>
	/// Plays the show or hide animation only when the state changes, so repeated counts don't
	/// restart it. A maxed count gets a pink background and the localized maxed label; otherwise
	/// the background is green and the label empty.
	/// </summary>
	public void UpdateCoins(bool _maxed, int _coin){
		if(_coin == 0 && m_Showed){
			Show(false);
		}
		else if(_coin != 0 && !m_Showed){
			Show (true);
		}
		
		if(_maxed){
			m_Coin_Blue.text = _coin.ToString();
			m_Maxed.text = Singleton<LocalizationManager>.Instance.GetString("ID_Shop_Maxed");
			m_SpriteBG.spriteName = "bubblePink";
		}else{
			m_Maxed.text = string.Empty;
			m_Coin_Blue.text = _coin.ToString();
			m_SpriteBG.spriteName = "bubbleGreen";
		}
	}
	#endregion
}
