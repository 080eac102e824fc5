using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draws the path of the resident the player holds (InputManager): its trail follows the finger,
/// each knot the trail lays is a point of the path, and the destination arrow is green while the
/// finger is on the piece the resident is wanted at.
/// </summary>
public class Pathfinder : Singleton<Pathfinder>
{
	CharacterBehavior	m_Character;
	bool				bAccurate;

	public CharacterBehavior	CharacterMoving { get { return m_Character; } }

	public void StartPath(CharacterBehavior _Character)
	{
		m_Character		= _Character;
		bAccurate		= false;

		SplineTrailRenderer	mTrail	= _Character.oTrailRenderer;

		mTrail.transform.position	= _Character._transform.position;
		mTrail.Clear();
		mTrail.maxLength			= 3000;
		mTrail.forceUpdate();

		_Character.StartPath();
	}

	/// <summary>
	/// _Point: the ground under the finger; _Under: the piece under it (null for none).
	/// </summary>
	public void AddPath(Vector3 _Point, FurnitureBehavior _Under)
	{
		if(m_Character == null || m_Character.CanMove == false)
			return;

		SplineTrailRenderer	mTrail	= m_Character.oTrailRenderer;
		List<Knot>			mKnots	= mTrail.spline.knots;
		Knot				mLast	= (mKnots.Count > 0) ? mKnots[mKnots.Count - 1] : null;

		mTrail.transform.position	= _Point;
		mTrail.forceUpdate();

		if(mKnots.Count > 0 && mKnots[mKnots.Count - 1] != mLast)
			m_Character.AddPath(_Point);

		bool	mAccurate	= (_Under != null) && IsWanted(_Under);

		if(mAccurate != bAccurate)
		{
			bAccurate = mAccurate;
			m_Character.AccurateDestination(mAccurate);
		}
	}

	public void EndPath()
	{
		if(m_Character == null)
			return;

		CharacterBehavior	mCharacter	= m_Character;

		m_Character = null;
		mCharacter.EndPath();
	}

	// the box it is sent to unpack, or the piece its activity walks to (as CharacterBehavior snaps)
	bool IsWanted(FurnitureBehavior _Furniture)
	{
		ActivityManager.Activity	mActivity	= m_Character.CurrentActivity;

		if(_Furniture == m_Character.m_FurnitureToOpen)
			return true;

		return	mActivity != null && mActivity.m_ActivityType != ActivityManager.TYPE.none &&
				mActivity.m_Action[mActivity.m_ActionIndex]._Action == ActivityManager.ACTION.Walk &&
				mActivity.m_Action[mActivity.m_ActionIndex]._Item == _Furniture._ItemType;
	}
}
