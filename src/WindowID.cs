/// <summary>
/// Window ids; each names its prefab under Resources/Windows/. MainMenuWindow is 0, so an unset
/// HUDWindow.m_NextScreen leads back to the main menu.
/// </summary>
public class WindowID
{
	public enum ID
	{
		MainMenuWindow = 0,
		HUDWindow,
		LoadingWindow,
		PausePopup,
		ResultPopup,
		ResultBetweenPopup,
		HouseLevelPopup,
		TwoButtonPopup,
		OptionPopup,
		HelpPopup,
		CreditsPopup,
		ColorPickerWindow,
		SafeUpgradePopup,
		CustomizationPopup,
		TutorialPopup,
	}
}
