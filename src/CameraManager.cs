using UnityEngine;

/// <summary>
/// The world camera (this component sits on it). It keeps its rotation and moves: a short intro
/// to the view it was placed at, following a target (the trail's head while a path is drawn),
/// panning to an object, and drags (InputManager, while bFollowInput). An object is "in view"
/// when it is at the centre of the screen.
/// </summary>
public class CameraManager : Singleton<CameraManager>
{
	public	bool		bFollowInput	= true;

	Vector3		m_IntroOffset	= new Vector3(0.0f, 0.0f, -20.0f);
	float		m_IntroTime		= 1.5f;
	float		m_PanTime		= 0.5f;
	float		m_FollowSpeed	= 5.0f;

	Vector3		oStartView;
	float		mIntroTimer;

	Transform	oTarget;
	Transform	oPanTarget;
	float		mPanTimer;
	bool		bPanFollow;

	public override void Awake()
	{
		base.Awake();

		oStartView = transform.position;
	}

	public void StartIntro()
	{
		mIntroTimer			= m_IntroTime;
		transform.position	= oStartView + m_IntroOffset;
	}

	public void SetTarget(Transform _Target)
	{
		oTarget = _Target;
	}

	/// <summary>
	/// Brings _Target to the centre in _Time seconds (m_PanTime when not above 0); with _Follow it
	/// stays on it afterwards until StopAutoPanTarget.
	/// </summary>
	public void SetAutoPanTarget(Transform _Target, float _Time, bool _Follow)
	{
		oPanTarget	= _Target;
		mPanTimer	= (_Time > 0) ? _Time : m_PanTime;
		bPanFollow	= _Follow;
	}

	public void StopAutoPanTarget()
	{
		oPanTarget = null;
	}

	// a drag: the player's move ends any pan
	public void Move(Vector3 _Delta)
	{
		oPanTarget			= null;
		transform.position	+= _Delta;
	}

	void LateUpdate()
	{
		float	mDelta	= Time.deltaTime;

		if(mIntroTimer > 0)
		{
			mIntroTimer -= mDelta;
			transform.position = Vector3.Lerp(oStartView, oStartView + m_IntroOffset, Mathf.Max(mIntroTimer, 0) / m_IntroTime);
			return;
		}

		if(oTarget != null)
			transform.position += ToCentre(oTarget.position) * Mathf.Clamp(mDelta * m_FollowSpeed, 0, 1);
		else if(oPanTarget != null)
		{
			transform.position += ToCentre(oPanTarget.position) * ((mPanTimer > mDelta) ? mDelta / mPanTimer : 1);

			if((mPanTimer -= mDelta) <= 0 && bPanFollow == false)
				oPanTarget = null;
		}
	}

	// how far the camera moves, across its view, to have _Point at the centre of the screen
	Vector3 ToCentre(Vector3 _Point)
	{
		Ray		mRay	= camera.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
		Vector3	mDir	= mRay.direction.normalized;
		Vector3	mTo		= _Point - mRay.origin;

		return mTo - mDir * (mTo.x * mDir.x + mTo.y * mDir.y + mTo.z * mDir.z);
	}
}
