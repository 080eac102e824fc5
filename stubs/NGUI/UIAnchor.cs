// Stand-in for NGUI's UIAnchor: holds its pixel offset and run-once flag; nothing is placed.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Vector2	pixelOffset;
	public bool		runOnlyOnce	= true;
}
