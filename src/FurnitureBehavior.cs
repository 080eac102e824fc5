/*
 * Controls one piece of furniture through its save-game states: locked with a purchase marker,
 * locked but boxed, unlocked, and upgraded. Awake registers it with ItemsManager, and Start hooks
 * the end-of-day callbacks and runs LoadSetting, which reads the save entry indexed by _ItemType
 * to choose which objects show. The picker methods preview a placement and then either accept it,
 * boxing a locked item, or cancel it, restoring the captured unlock flag and color. Unpackage
 * later unlocks a boxed item with a fade. Color, upgrade, animation and sound calls write through
 * to the same save entry or are undone by GameComplete.
 */
using UnityEngine;
using System.Collections.Generic;

public class FurnitureBehavior : BaseFurniture {
	#region PUBLIC

	public ItemsManager.TYPE _ItemType;
	/// <summary>
	/// Index into each procedural material's property list, naming the color property that
	/// UpdateColor sets.
	/// </summary>
	public int m_ProceduralIndex;
	
	/// <summary>
	/// Mirrors the save flags; LoadSetting, AcceptPicker and Unpackage set it, and the IsInBox
	/// property at the end reads it.
	/// </summary>
	bool m_IsInBox;
	bool m_IsInUse;	
	bool m_IsActive;
	
	bool m_IsUpgrade;
	
	//preload 
	[HideInInspector]
	public Transform _transform;	
	GameObject _gameObject;	
	public Renderer m_MainRenderer;
	public Renderer m_SecondRenderer;	
	
	Material[] _material;
	Material[] _material2;
	ProceduralPropertyDescription[] m_Properties;
	
	public GameObject  m_ToPurchase;
	
	public Animator m_BoxAnimator;
	private GameObject m_Box;
	/// <summary>
	/// Fade length in seconds for the box; Unpackage copies it into m_UnpackingTime.
	/// </summary>
	private float m_UnpackingTimeTODO = 1.2f;
	
	/// <summary>
	/// Furniture objects shown when unlocked or previewed; m_FurnitureColliders are the areas
	/// characters are moved out of during a preview.
	/// </summary>
	public GameObject[] m_Furnitures;
	public Collider[] m_FurnitureColliders;
	
	public GameObject[] m_FurnitureUpgrades;
	/// <summary>
	/// Box meshes whose _MainColor alpha fades during unpacking.
	/// </summary>
	public SkinnedMeshRenderer[] m_BoxMat;
	
	[HideInInspector]
	public bool m_UnboxAssign;
    bool m_InUse = false;
	public Vector3 m_AnchorPos = Vector3.zero; //preload
	public Vector3 m_CloseUpCam_Modifier = Vector3.zero; //preload
	public Vector3 m_Player_EulerAngle = Vector3.zero; //preload
	public Vector3 m_PathRoot = Vector3.zero; //preload
	
	bool m_isUnpacking = false;
	float m_UnpackingTime = 0f;
	
	public bool InUse{
		get{return m_InUse;}
		set{m_InUse = value;}
	}
	#endregion
	
	// picker
	private bool m_PrePickerUnlock = false;
	private bool m_PrePickerUpgrade = false;
	private Color m_PrePickerColor;
	
	// highlight
	bool bHighLight;
	
	// sound event
	public List<FabricManagerID.SoundEvent> m_SoundEventList;
	
	//anim event
	public Transform m_PushHere;
	public Animator m_FurnitureAnim;
	
	/// <summary>
	/// Last animation bool set by StartAnim, so GameComplete can clear it; it is null until
	/// StartAnim is called.
	/// </summary>
	string mLastAnim;
	
	#region MEMBERS
	
	/// <summary>
	/// The setter sets the bActive bool on every animator found on the furniture and upgrade
	/// objects; objects without an animator are skipped.
	/// </summary>
	public bool HighLight {
		get{return bHighLight;}
		set{bHighLight = value;
			
			foreach(GameObject g in m_Furnitures)
			{
				Animator _Anim = g.GetComponent<Animator>();
				if(_Anim != null){
					_Anim.SetBool("bActive", bHighLight);
				}				
			}
			
			foreach(GameObject g in m_FurnitureUpgrades)
			{
				Animator _Anim = g.GetComponent<Animator>();
				if(_Anim != null){
					_Anim.SetBool("bActive", bHighLight);
				}				
			}
		}
	}
	
	#endregion
	#region MONOBEHAVIOUR	
	/// <summary>
	/// Awake runs before Start, so the item is already in the list and the box object is cached
	/// before LoadSetting needs it.
	/// </summary>
	void Awake()
	{
		_transform = transform;
		_gameObject = gameObject;
		if(m_MainRenderer != null){
			_material = m_MainRenderer.sharedMaterials;
		}
		
		if(m_SecondRenderer != null){
			_material2 = m_SecondRenderer.sharedMaterials;
		}
		
		// the Item will call this to push itself into the list
		Singleton<ItemsManager>.Instance.oItemList.Add(this);
		
		// Copies the inspector type into the base class field.
		m_TypeItem = _ItemType;
		
		HighLight = false;
		m_UnboxAssign = false;
		m_InUse = false;
		
		if(m_BoxAnimator != null){
			m_Box = m_BoxAnimator.gameObject;
		}
	}
	
	void Update(){
		if(m_isUnpacking){
			UnpackingProgress();
		}
	}
	
	protected override void Start(){
		base.Start();		
		Singleton<GameplayManager>.Instance.m_CallbackGameEndOfDay += GameComplete;
		Singleton<GameplayManager>.Instance.m_CallbackDayCycle += GameComplete;
		LoadSetting();
	}
	
	/// <summary>
	/// Stops every sound still recorded in m_SoundEventList but keeps the list itself; the animator
	/// bools are cleared only if StartAnim has run.
	/// </summary>
	public void GameComplete(){		
		// stop sfx for that object
		foreach(FabricManagerID.SoundEvent _sfxevent in m_SoundEventList){
			Singleton<FabricManager>.Instance.StopSFX_3D(_sfxevent, _gameObject);
		}
		// disable anim property for that object
		if(mLastAnim != null)
		{
			m_FurnitureAnim.SetBool("bActive", false);
			m_FurnitureAnim.SetBool(mLastAnim, false);
		}
		// reset InUse
		m_InUse = false;
	}
	#endregion
	
	#region MONOBEHAVIOUR SETTING
	/// <summary>
	/// Example: locked and not boxed shows m_ToPurchase and hides the box; locked and boxed shows
	/// the box; unlocked hides both and shows the furniture, keeping the upgrade objects hidden
	/// unless m_Upgrade is set. The color is applied in every case.
	/// </summary>
	void LoadSetting(){
		// check if this furniture has been unlocked		
		if(!Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)_ItemType].m_Unlock){
			//its locked
			m_IsActive = false;
			foreach(GameObject o in m_Furnitures)
			{
				o.SetActive(false);
			}
			
			// now check if this furniture is in the box	
			if(!Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)_ItemType].m_inBox){
				if(m_ToPurchase)
					m_ToPurchase.SetActive(true);
				
				if(m_Box != null)
					m_Box.SetActive(false);
			}else{
				m_IsInBox = true;
				if(m_Box != null)
					m_Box.SetActive(true);	
				
				if(m_ToPurchase)
					m_ToPurchase.SetActive(false);
			}
			// hide furnitureUpgrades
			foreach(GameObject o in m_FurnitureUpgrades){
				o.SetActive(false);
			}
		}else{
			// its unlock, show it
			m_IsActive = true;
			foreach(GameObject o in m_Furnitures)
			{
				o.SetActive(true);
			}
			
			if(m_ToPurchase)
				m_ToPurchase.SetActive(false);
			
			if(m_Box)
				m_Box.SetActive(false);

			// check if its been upgraded
			if(!Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)_ItemType].m_Upgrade){
				// no its not
				foreach(GameObject o in m_FurnitureUpgrades){
					o.SetActive(false);
				}
				m_IsUpgrade = false;
			}else{
				m_IsUpgrade = true;
			}
		}
		// color
		UpdateColor(Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)_ItemType].m_Color);
	}
	#endregion
	
	#region picker furniture
	/// <summary>
	/// Captures the saved unlock flag and color after showing the preview, so CancelPicker can
	/// restore them; the save is not changed here.
	/// </summary>
	public void StartPicker(){
		// if we show it, we have to move out any thing there
		if(!m_IsActive){
			// show it		
			foreach(GameObject o in m_Furnitures)
			{
				o.SetActive(true);
			}
			
			// A locked item appearing in place could overlap characters, so each character is
			// asked to move out of each furniture collider.
			foreach(CharacterBehavior _behavior in Singleton<CharacterManager>.Instance.oCharList)
			{
				foreach(Collider c in m_FurnitureColliders)
				{
					_behavior.moveOutofBoxWay(c, this);
				}
			}
			
			m_ToPurchase.SetActive(false);
		}
		
		HighLight = true;
		
		m_PrePickerUnlock = Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)_ItemType].m_Unlock;
		m_PrePickerColor = Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)_ItemType].m_Color;
	}
	
	/// <summary>
	/// Keeps the color chosen during the preview by re-reading it; an item that is still locked is
	/// written to the save as boxed, and its furniture is swapped for the box.
	/// </summary>
	public void AcceptPicker(){
		
		// set value
		m_PrePickerColor = Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)_ItemType].m_Color;
		//player has accepted the layout
		
		// is unlocked?
		if(Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)_ItemType].m_Unlock){
		}
		else{
			// is NOT unlocked = MUST BE IN BOX
			// seems like you haven't unlocked it, put it in the box man			
			
			Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)_ItemType].m_inBox = true;
			
		foreach(GameObject o in m_Furnitures)
		{
			o.SetActive(false);
		}
		
		m_ToPurchase.SetActive(false);
		
		if(m_Box)
			m_Box.SetActive(true);
		
		m_IsInBox = true;

		}
		
		HighLight = false;
		
	}
	
	/// <summary>
	/// Marks the save entry unlocked and out of the box at once, while the box stays visible so it
	/// can fade; the invoke hides it after 1.3 seconds, just after the 1.2 second fade ends.
	/// </summary>
	public void Unpackage(){
		Invoke("UnpackageAnimDone", 1.3f);
		m_isUnpacking = true;
		m_UnpackingTime = m_UnpackingTimeTODO;
		m_BoxAnimator.SetBool("bActive", true);
		//Play Animation
		foreach(Animator _anim in m_BoxAnimator.gameObject.GetComponentsInChildren<Animator>()){
			_anim.SetBool("bActive", true);
		}
		Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)_ItemType].m_inBox = false;
		Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)_ItemType].m_Unlock = true;
		
		m_IsInBox = false;
		m_IsActive = true;
		foreach(GameObject o in m_Furnitures)
        {
            o.SetActive(true);
        }
	}
	
	/// <summary>
	/// Alpha is half the remaining time: 1.2 s gives 0.6 and 0.6 s gives 0.3. Once the timer drops
	/// below zero it is clamped to 0, which leaves the box fully transparent and ends the fade.
	/// </summary>
	private void UnpackingProgress(){
		m_UnpackingTime -= Time.deltaTime;
		if(m_UnpackingTime < 0){
			m_UnpackingTime = 0;
			m_isUnpacking = false;
		}
		foreach(SkinnedMeshRenderer _Renderer in m_BoxMat){
			Color _CurrentColor = _Renderer.material.GetColor("_MainColor");
			_CurrentColor.a = m_UnpackingTime * 0.5f;
			
			_Renderer.material.SetColor("_MainColor", _CurrentColor);
		}
	}
	
	void UnpackageAnimDone(){
		m_Box.SetActive(false);
		m_isUnpacking = false;
	}
	
	/// <summary>
	/// Restores the unlock flag captured by StartPicker; if that leaves the item locked, the
	/// preview is hidden and the purchase marker shown again. The color is reverted too, which also
	/// rewrites it in the save.
	/// </summary>
	public void CancelPicker(){
		// reset valueS
		Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)_ItemType].m_Unlock = m_PrePickerUnlock;
		
		if(!Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)_ItemType].m_Unlock){
			m_IsActive = false;
			//set active change
			foreach(GameObject o in m_Furnitures)
			{
				o.SetActive(false);
			}
			m_ToPurchase.SetActive(true);
		}
		
		UpdateColor(m_PrePickerColor);
        
		HighLight = false;
	}
	#endregion
	#region PUBLIC MEMBERS
	/// <summary>
	/// Casts each cached material to ProceduralMaterial, sets its property at m_ProceduralIndex to
	/// the color and rebuilds its textures. Both renderers are handled the same way, and then the
	/// color is stored in the save.
	/// </summary>
	public void UpdateColor(Color _Color)
	{
		m_CurrentColor = _Color;
		
		if(_material != null)
		{
			for(int a = 0; a < _material.Length; a++)
			{
				m_Properties = (_material[a] as ProceduralMaterial).GetProceduralPropertyDescriptions();
				(_material[a] as ProceduralMaterial).SetProceduralColor(m_Properties[m_ProceduralIndex].name, _Color);
				(_material[a] as ProceduralMaterial).RebuildTextures();
			}
		}		
		
		if(_material2 != null)
		{
			for(int a = 0; a < _material2.Length; a++)
			{
				m_Properties = (_material2[a] as ProceduralMaterial).GetProceduralPropertyDescriptions();
				(_material2[a] as ProceduralMaterial).SetProceduralColor(m_Properties[m_ProceduralIndex].name, _Color);
				(_material2[a] as ProceduralMaterial).RebuildTextures();
			}
		}
		
		//update progression
		Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)_ItemType].m_Color = _Color;
	}
	
	/// <summary>
	/// Shows every upgrade object and saves the upgrade, so LoadSetting keeps them visible on the
	/// next load.
	/// </summary>
	public void Upgrade()
	{
		m_IsUpgrade = true;
		
		foreach(GameObject o in m_FurnitureUpgrades){
			o.SetActive(true);
		}
		
		Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)_ItemType].m_Upgrade = true;
	}
	
	/// <summary>
	/// Only the latest name is remembered; StopAnim does not clear it.
	/// </summary>
	public void StartAnim(string _anim){
		mLastAnim = _anim;
		m_FurnitureAnim.SetBool(_anim, true);
	}
	
	public void StopAnim(string _anim){
		m_FurnitureAnim.SetBool(_anim, false);
	}
	
	/// <summary>
	/// Records the event so GameComplete can stop it; the same event can be recorded more than
	/// once.
	/// </summary>
	public void StartSound(FabricManagerID.SoundEvent _event){
		m_SoundEventList.Add(_event);
		Singleton<FabricManager>.Instance.PlaySFX_3D(_event, _gameObject);
	}
	
	/// <summary>
	/// Removes one recorded copy, if there is one, and stops the sound even when it was not
	/// recorded.
	/// </summary>
	public void StopSound(FabricManagerID.SoundEvent _event){
		
		if(m_SoundEventList.Contains(_event))
			m_SoundEventList.Remove(_event);
		Singleton<FabricManager>.Instance.StopSFX_3D(_event, _gameObject);
	}
	#endregion
	#region PUBLIC
	public bool IsUpgrade{
		get{return m_IsUpgrade;}	
	}
	public bool IsInBox{
		get{return m_IsInBox;}
	}
	
	public bool IsActive{
		get{return m_IsActive;}
	}
	
	#endregion
}
