/*
 * At Start, replaces the text of a UILabel on the same object with the localized string for
 * m_ID_Localization.
 */
using UnityEngine;

public class LabelLocalizated : MonoBehaviour
{
    public string m_ID_Localization = "ID_";

	void Start () 
    {
        UILabel uiLable = GetComponent<UILabel>();

        if (uiLable != null)
        {
            uiLable.text = Singleton<LocalizationManager>.Instance.GetString(m_ID_Localization);
        }
	}
}
