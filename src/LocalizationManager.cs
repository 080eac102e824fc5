using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts by id from Resources/Localization/[language], one "ID=text" line each.
/// </summary>
public class LocalizationManager : Singleton<LocalizationManager>
{
	private const string	DEFAULT_LANGUAGE	= "English";

	private string						m_Language;
	private Dictionary<string, string>	m_Strings;

	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();
	}

	// The system language when its file is shipped, otherwise English.
	public string GetLanguage()
	{
		if(m_Language == null)
		{
			m_Language = Application.systemLanguage.ToString();
			if(Resources.Load("Localization/" + m_Language, typeof(TextAsset)) == null)
			{
				m_Language = DEFAULT_LANGUAGE;
			}
		}
		return m_Language;
	}

	// A missing id gives the id itself.
	public string GetString(string _id)
	{
		if(m_Strings == null)
		{
			LoadStrings();
		}
		string _text;
		return m_Strings.TryGetValue(_id, out _text) ? _text : _id;
	}

	private void LoadStrings()
	{
		m_Strings = new Dictionary<string, string>();
		TextAsset _file = Resources.Load("Localization/" + GetLanguage(), typeof(TextAsset)) as TextAsset;
		if(_file == null)
		{
			Debug.LogWarning("LocalizationManager : no strings file for " + GetLanguage());
			return;
		}
		foreach(string _line in _file.text.Split('\n'))
		{
			int _sep = _line.IndexOf('=');
			if(_sep > 0)
			{
				m_Strings[_line.Substring(0, _sep).Trim()] = _line.Substring(_sep + 1).TrimEnd('\r');
			}
		}
	}
}
