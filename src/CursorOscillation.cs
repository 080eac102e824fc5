using UnityEngine;

/// <summary>
/// Cursor oscillation.
/// </summary>
public class CursorOscillation : MonoBehaviour {
    // cached local space position relative to initial pivot
    private Vector3 initialLocalPos;
    // "THE switch" expose oscillation axis, right by default
    public Vector3 axis = Vector3.right;
    // how fast to osciallate
    public float speed = 1.0f;
    // how much to osciallate
    public float amplitude = 1.0f;

    /// <summary>
    /// Shifts the centre of the swing along axis. With offset 1 and amplitude 1 the object moves
    /// between 0 and 2 units from its start.
    /// </summary>
    public float offset = 1.0f;

    private void Awake()
    {
        // here we cache local space position wrt the object pivot
        // regardless where it is placed in the world at the moment
        // this way when you place the component at local pivot
        // the oscillation pivot wont accumulate errors
        // declared above
        initialLocalPos = transform.localPosition;
        // imediately move to the newly determined "initialPos"
        Oscillate();
    }

    void Start () {
	    // oscillate on start just in case
        // you forgot to drop in the pivot component
        Oscillate();
	}
	
	// Update is called once per frame without much jitter bullshit like animation
	void Update () {
        // perform the oscillation
        Oscillate();
	}

    /// <summary>
    /// perform the actual oscillation based on the initial placement relative to the pivot
    /// and the chosen axis and properties
    /// </summary>
    private void Oscillate()
    {
        // The position is rebuilt from the cached start each frame, so no error builds up. One
        // cycle takes 2π/speed seconds, and the length of axis scales both offset and amplitude.
        transform.localPosition = initialLocalPos + axis * offset + axis * Mathf.Sin(Time.time * speed) * amplitude;
    }
}
