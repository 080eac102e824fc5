/*
 * Shows a smoothed frames-per-second count in white 20-point text at the top left, and sets the
 * target frame rate to 60.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	GUIStyle style = new GUIStyle();
	void Awake ()
	{
		style.fontSize = 20;
		style.normal.textColor = Color.white;
		Application.targetFrameRate = 60;

	}

	void OnGUI()
	{
		float fps = 1f / Time.smoothDeltaTime;
		GUI.Label (new Rect (10, 5, 50, 20), fps.ToString("#,##0.0 fps"), style);
	}
}
