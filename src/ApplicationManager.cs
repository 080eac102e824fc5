using UnityEngine;

/// <summary>
/// Placed in the Loading level: decides at Awake whether the screen is a little device's and opens
/// the loading window at Start.
/// </summary>
public class ApplicationManager : MonoBehaviour
{
	// A phone-sized screen: under 6 inches across (needs Screen.dpi; 0 means unknown, not little).
	public static bool	m_LittleDevice = false;

	private const float	LITTLE_DEVICE_INCHES = 6f;

	void Awake()
	{
		float _diagonal = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
		m_LittleDevice = Screen.dpi > 0 && _diagonal / Screen.dpi < LITTLE_DEVICE_INCHES;
	}

	void Start()
	{
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.LoadingWindow, 0, null, "Windows", 0);
	}
}
