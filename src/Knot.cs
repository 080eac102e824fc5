/*
 * Holds a spline point's position, its distance from the start, and eleven sub-knots. The distance
 * starts at -1, and Invalidate resets it to -1.
 */
using System;
using UnityEngine;

[Serializable]
public class Knot 
{
	public Vector3 position;
	public float distanceFromStart = -1.0f;

	public CatmullRomSpline.SubKnot[] subKnots = new CatmullRomSpline.SubKnot[11];

	public Knot(Vector3 position){
		this.position = position;
	}

	public void Invalidate(){
		distanceFromStart = -1.0f;
	}
}
