/*
 * In Awake, sets the title sprite to "Title_" followed by the current language from
 * LocalizationManager.
 */
using UnityEngine;

public class localiseTitle : MonoBehaviour {

    public UISprite mSprite;


    public void Awake()
    {

        Debug.Log("LocalizationManager " + Singleton<LocalizationManager>.Instance.GetLanguage());
        mSprite.spriteName = "Title_" + Singleton<LocalizationManager>.Instance.GetLanguage();
    }
}
