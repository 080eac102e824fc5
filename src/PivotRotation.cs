using UnityEngine;

public class PivotRotation : MonoBehaviour {

	public Vector3 rotationAxis = Vector3.up;
	public float rotationSpeed=1f;
	// Update is called once per frame
	void Update () {
		// Turns rotationSpeed degrees per second about the axis in local space. For example, 90
		// gives a quarter turn each second.
		transform.Rotate(rotationAxis*rotationSpeed*Time.deltaTime);
	}
}
