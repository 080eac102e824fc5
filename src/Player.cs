/*
 * Moves along the trail's spline at speed units per second, facing the spline tangent and
 * switching between the Idle and Walk animations. Each frame it limits the trail's maxLength to
 * the stretch still ahead of it.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	public float speed;
	
	public SplineTrailRenderer trailReference;
	
	public Animation anim;
	
	
	private float distance;
	private Vector3 lastPosition;
	
	void Start () {
		lastPosition = transform.position;
	}
	
	void Update () {
		
		float splineLength=trailReference.spline.Length();
		
		// Distance is clamped 0.1 short of the end. For example, with length 10 and speed 2, it
		// stops growing at 9.9.
		distance = Mathf.Clamp(distance + speed * Time.deltaTime, 0,splineLength-0.1f);
		
		
		trailReference.maxLength=Mathf.Max(splineLength-distance,0);
		
		var tangent = trailReference.spline.FindTangentFromDistance(distance);
		var position = trailReference.spline.FindPositionFromDistance(distance);
		
		if (tangent != Vector3.zero) {
			if(anim != null){
				// Idle plays when the position has not changed since the last frame.
				if(lastPosition == position){
					anim.CrossFade("Idle");
				} else {
					anim.CrossFade("Walk");
				}
			}
			transform.forward = tangent;
			transform.position = lastPosition = position;
		}
	}
}
