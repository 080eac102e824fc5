using UnityEngine;

/// <summary>
/// World touches (mouse button 0) while DetectionEnable, no UI button is held (m_HotControl) and the
/// game is not paused (a popup covers it): a touch on a resident in play draws its path
/// (Pathfinder); a tap opens the colour picker on a piece of furniture, the upgrade popup on the
/// safe, the customization popup on a resident outside play; any other drag moves the camera while
/// it follows input.
/// </summary>
public class InputManager : Singleton<InputManager>
{
	static public	int		s_InteractiveLayer	= LayerMask.NameToLayer("Interactive");
	static			int		s_GroundMask		= 1 << LayerMask.NameToLayer("Ground");

	public	bool		DetectionEnable	= true;
	[HideInInspector]
	public	bool		m_HotControl;

	// a touch that has not moved this far (pixels) when released is a tap
	float		m_TapDistance	= 20.0f;

	bool		bTouch;
	bool		bDrawing;
	bool		bMoved;
	Vector3		oPressPos;
	Vector3		oLastPos;
	Collider	oPressCollider;

	void Update()
	{
		if(DetectionEnable == false || m_HotControl == true || Singleton<GameplayManager>.Instance.IsGamePaused == true)
		{
			ForceRelease();
			return;
		}

		Vector3	mPos = Input.mousePosition;

		if(Input.GetMouseButtonDown(0))
			Press(mPos);

		if(bTouch == false)
			return;

		if(mPos != oLastPos)
			Drag(mPos);

		if(Input.GetMouseButtonUp(0))
			Release();
	}

	/// <summary>
	/// Ends the touch in progress (a path being drawn ends where it is).
	/// </summary>
	public void ForceRelease()
	{
		if(bDrawing == true)
			Singleton<Pathfinder>.Instance.EndPath();

		bTouch		= false;
		bDrawing	= false;
	}

	void Press(Vector3 _Pos)
	{
		RaycastHit	mHit;

		bTouch			= true;
		bMoved			= false;
		oPressPos		= oLastPos = _Pos;
		oPressCollider	= Cast(_Pos, out mHit, Physics.DefaultRaycastLayers) ? mHit.collider : null;

		CharacterBehavior	mCharacter	= (oPressCollider != null) ? oPressCollider.GetComponent<CharacterBehavior>() : null;

		bDrawing = mCharacter != null && Singleton<GameplayManager>.Instance.IsGameStart && mCharacter.CanMove;

		if(bDrawing == true)
			Singleton<Pathfinder>.Instance.StartPath(mCharacter);
	}

	void Drag(Vector3 _Pos)
	{
		RaycastHit	mHit;
		RaycastHit	mLast;

		if(Vector3.Distance(_Pos, oPressPos) > m_TapDistance)
			bMoved = true;

		if(bDrawing == true)
		{
			FurnitureBehavior	mUnder	= Cast(_Pos, out mHit, Physics.DefaultRaycastLayers) ? GetInParents<FurnitureBehavior>(mHit.collider.transform) : null;

			if(Cast(_Pos, out mHit, s_GroundMask))
				Singleton<Pathfinder>.Instance.AddPath(mHit.point, mUnder);
		}
		else if(bMoved == true && Singleton<CameraManager>.Instance.bFollowInput == true)
		{
			// the ground that was under the finger comes under it again
			if(Cast(oLastPos, out mLast, s_GroundMask) && Cast(_Pos, out mHit, s_GroundMask))
				Singleton<CameraManager>.Instance.Move(mLast.point - mHit.point);
		}

		// until the touch counts as moved, the camera's drag is measured from the press
		if(bMoved == true)
			oLastPos = _Pos;
	}

	void Release()
	{
		if(bDrawing == false && bMoved == false && oPressCollider != null)
			Tap(oPressCollider);

		ForceRelease();
	}

	void Tap(Collider _Collider)
	{
		CharacterBehavior	mCharacter	= _Collider.GetComponent<CharacterBehavior>();
		FurnitureBehavior	mFurniture	= GetInParents<FurnitureBehavior>(_Collider.transform);
		SafeBehavior		mSafe		= GetInParents<SafeBehavior>(_Collider.transform);

		if(mCharacter != null)
		{
			if(Singleton<GameplayManager>.Instance.IsGameStart == false)
			{
				// the popup's OK unpauses
				Singleton<GameplayManager>.Instance.IsGamePaused = true;
				(Open(WindowID.ID.CustomizationPopup, mCharacter._transform) as CustomizationPopup).SetCharacter(mCharacter);
			}
		}
		else if(mFurniture != null && mFurniture.IsInBox == false)
			(Open(WindowID.ID.ColorPickerWindow, mFurniture._transform) as ColorPickerWindow).SetColorPicker(mFurniture);
		else if(mSafe != null)
			(Open(WindowID.ID.SafeUpgradePopup, mSafe._transform) as SafeUpgradePopup).SetSafe(mSafe);
	}

	// the popups turn detection and camera following back on when they close
	Window Open(WindowID.ID _ID, Transform _Target)
	{
		DetectionEnable									= false;
		Singleton<CameraManager>.Instance.bFollowInput	= false;
		Singleton<CameraManager>.Instance.SetAutoPanTarget(_Target, -1f, false);

		return Singleton<WindowsManager>.Instance.GetWindow(Singleton<WindowsManager>.Instance.PushWindow(_ID, 0, null, "Popups", 0), 0);
	}

	bool Cast(Vector3 _ScreenPos, out RaycastHit _Hit, int _Mask)
	{
		Ray	mRay = Singleton<GameplayManager>.Instance.m_GameplayCam.camera.ScreenPointToRay(_ScreenPos);

		return Physics.Raycast(mRay, out _Hit, Mathf.Infinity, _Mask);
	}

	static T GetInParents<T>(Transform _Transform) where T : Component
	{
		for(; _Transform != null; _Transform = _Transform.parent)
		{
			if(_Transform.GetComponent<T>() != null)
				return _Transform.GetComponent<T>();
		}

		return null;
	}
}
