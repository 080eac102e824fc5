using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trail laid by its transform: a knot where it stands when the trail is empty (a resident drops
/// the first knot at each point it reaches, so it always finds one), then one each time it has
/// moved m_KnotDistance from the last knot. Knots are taken off the start while what
/// follows them is still maxLength long. Nothing is drawn: the MeshRenderer beside it only holds
/// the trail's colour.
/// </summary>
public class SplineTrailRenderer : MonoBehaviour
{
	public	CatmullRomSpline	spline;
	public	float				maxLength		= 3000;
	float				m_KnotDistance	= 3.0f;

	// true while the player's finger lays this trail for its resident (StartPath .. EndPath)
	[HideInInspector]	public	bool	bInputCharacter;

	void Awake()
	{
		// each copy of the prefab gets its own spline
		spline = new CatmullRomSpline();
	}

	void Update()
	{
		forceUpdate();
	}

	public void Clear()
	{
		spline.knots.Clear();
	}

	public void forceUpdate()
	{
		List<Knot>	mKnots	= spline.knots;
		Vector3		mPos	= transform.position;

		// trimmed before the new knot, against the length a walker setting maxLength last saw
		while(mKnots.Count > 2 && spline.Length() - mKnots[1].distanceFromStart >= maxLength)
			mKnots.RemoveAt(0);

		if(mKnots.Count == 0 || Vector3.Distance(mKnots[mKnots.Count - 1].position, mPos) >= m_KnotDistance)
			mKnots.Add(new Knot(mPos));
	}
}
