using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Catmull-Rom curve through its knots. Each knot holds the 11 samples (t = 0, 0.1 .. 1) of the
/// segment that ends on it; lookups between samples are linear. Distances run from where the
/// spline began and stay as they are when knots are taken off the start, so a walker's distance
/// still points at the same place (Length() is the distance of the last knot).
/// A knot whose distanceFromStart is -1 (new, or Invalidate) is computed again with the one before
/// it (whose segment bends toward it) and every knot after.
/// </summary>
[Serializable]
public class CatmullRomSpline
{
	[Serializable]
	public struct SubKnot
	{
		public float	distanceFromStart;
		public Vector3	position;
		public Vector3	tangent;
	}

	public List<Knot>	knots = new List<Knot>();

	public float Length()
	{
		Refresh();

		return (knots.Count > 0) ? knots[knots.Count - 1].distanceFromStart : 0.0f;
	}

	public Vector3 FindPositionFromDistance(float distance)
	{
		return Find(distance).position;
	}

	/// <summary>
	/// Unit tangent; zero while the spline has fewer than two knots.
	/// </summary>
	public Vector3 FindTangentFromDistance(float distance)
	{
		return Find(distance).tangent;
	}

	SubKnot Find(float _Distance)
	{
		Refresh();

		SubKnot	mResult = new SubKnot();

		if(knots.Count == 1)
			mResult.position = knots[0].position;

		for(int i = 1; i < knots.Count; i++)
		{
			SubKnot[]	mSub = knots[i].subKnots;

			if(_Distance > mSub[10].distanceFromStart && i < knots.Count - 1)
				continue;

			for(int j = 1; j <= 10; j++)
			{
				if(_Distance > mSub[j].distanceFromStart && j < 10)
					continue;

				float	mLength	= mSub[j].distanceFromStart - mSub[j - 1].distanceFromStart;
				float	mRatio	= (mLength > 0) ? Mathf.Clamp((_Distance - mSub[j - 1].distanceFromStart) / mLength, 0, 1) : 1;

				mResult.position	= Vector3.Lerp(mSub[j - 1].position, mSub[j].position, mRatio);
				mResult.tangent		= Vector3.Lerp(mSub[j - 1].tangent, mSub[j].tangent, mRatio).normalized;
				return mResult;
			}
		}

		return mResult;
	}

	void Refresh()
	{
		int	mFirst = knots.FindIndex(k => k.distanceFromStart < 0);

		if(mFirst < 0)
			return;

		if(mFirst == 0)
			knots[0].distanceFromStart = 0;

		for(int i = (mFirst > 1) ? mFirst - 1 : 1; i < knots.Count; i++)
		{
			Knot	mKnot	= knots[i];
			Vector3	p1		= knots[i - 1].position;
			Vector3	p2		= mKnot.position;
			// past either end the curve bends toward the mirror of the next knot
			Vector3	p0		= (i > 1) ? knots[i - 2].position : p1 * 2 - p2;
			Vector3	p3		= (i < knots.Count - 1) ? knots[i + 1].position : p2 * 2 - p1;

			Vector3	a		= (p2 - p0) * 0.5f;
			Vector3	b		= (p0 * 2 - p1 * 5 + p2 * 4 - p3) * 0.5f;
			Vector3	c		= (p1 * 3 - p0 - p2 * 3 + p3) * 0.5f;

			float	mDistance = knots[i - 1].distanceFromStart;

			for(int j = 0; j <= 10; j++)
			{
				float	t		= j * 0.1f;
				Vector3	mPos	= p1 + a * t + b * (t * t) + c * (t * t * t);

				if(j > 0)
					mDistance += Vector3.Distance(mKnot.subKnots[j - 1].position, mPos);

				mKnot.subKnots[j].distanceFromStart	= mDistance;
				mKnot.subKnots[j].position			= mPos;
				mKnot.subKnots[j].tangent			= (a + b * (2 * t) + c * (3 * t * t)).normalized;
			}

			mKnot.distanceFromStart = mDistance;
		}
	}
}
