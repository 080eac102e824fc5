/*
 * Records which tutorials have been shown and opens each popup through WindowsManager at most
 * once, saving the seen list as soon as one opens. OpenTutorial either shows an id at once or
 * queues it while a tutorial is open. The TutorialOpen setter drains that queue one id per close,
 * since ShowTutorial sets the flag true again. The seen ids are saved as a count followed by one
 * int per id.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using DravatroSerialization;

/// <summary>
/// Shows each tutorial once ever (the ids seen are saved), one at a time: a request made while one
/// is open waits until it closes.
/// </summary>
public class TutorialManager : Singleton<TutorialManager>
{
	public enum TUTORIAL_ID
	{
		Hello = 0,
		FirstPlay,
		First_Day,
		FirstKiss,
		Player_Interac_safe,
		First_Time_Tap_New_Item,
		Can_Upgrade
	}

	[System.Serializable]
	public class TutorialData
	{
		public TUTORIAL_ID	m_ID;
		public bool			m_ShowInHelp;

		public TutorialData(TUTORIAL_ID _id, bool _showInHelp)
		{
			m_ID = _id;
			m_ShowInHelp = _showInHelp;
		}

		public string Title
		{
			// Keys are built from the enum name, e.g. ID_Tuto_FirstKiss_Title; LocalizationManager
			// returns the key itself when it has no text for it.
			get { return Singleton<LocalizationManager>.Instance.GetString("ID_Tuto_" + m_ID + "_Title"); }
		}

		public string Message
		{
			get { return Singleton<LocalizationManager>.Instance.GetString("ID_Tuto_" + m_ID + "_Message"); }
		}

		public GameObject m_Image
		{
			// Loaded on every read, and null when no prefab of that name exists.
			get { return Resources.Load("Tutorials/" + m_ID, typeof(GameObject)) as GameObject; }
		}
	}

	private const string	SAVE_ID	= "TutorialManager";

	public List<TutorialData> m_ListTutos = new List<TutorialData>()
	{
		new TutorialData(TUTORIAL_ID.Hello,						false),
		new TutorialData(TUTORIAL_ID.FirstPlay,					true),
		new TutorialData(TUTORIAL_ID.First_Day,					true),
		new TutorialData(TUTORIAL_ID.FirstKiss,					true),
		new TutorialData(TUTORIAL_ID.Player_Interac_safe,		true),
		new TutorialData(TUTORIAL_ID.First_Time_Tap_New_Item,	true),
		new TutorialData(TUTORIAL_ID.Can_Upgrade,				true)
	};

	private List<TUTORIAL_ID>	m_Seen		= new List<TUTORIAL_ID>();
	private Queue<TUTORIAL_ID>	m_Waiting	= new Queue<TUTORIAL_ID>();
	private bool				m_TutorialOpen	= false;

	// Set false by TutorialPopup once it has faded out; the next waiting tutorial then opens.
	public bool TutorialOpen
	{
		get { return m_TutorialOpen; }
		set
		{
			m_TutorialOpen = value;
			if(!m_TutorialOpen && m_Waiting.Count > 0)
			{
				ShowTutorial(m_Waiting.Dequeue());
			}
		}
	}

	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();
		Singleton<SaveGameManager>.Instance.Register(SAVE_ID, LoadData, SaveData, ResetData);
	}

	public void OpenTutorial(TUTORIAL_ID _id)
	{
		// Duplicate requests are dropped whether the id was already shown or is still waiting, so
		// the queue never holds one id twice.
		if(m_Seen.Contains(_id) || m_Waiting.Contains(_id))
		{
			return;
		}
		if(m_TutorialOpen)
		{
			m_Waiting.Enqueue(_id);
		}
		else
		{
			ShowTutorial(_id);
		}
	}

	public TutorialData GetTutorialData(TUTORIAL_ID _id)
	{
		// Returns null when the id has no entry in m_ListTutos.
		return m_ListTutos.Find(_data => _data.m_ID == _id);
	}

	private void ShowTutorial(TUTORIAL_ID _id)
	{
		// The id is marked seen and saved before the popup opens, so a tutorial counts as shown
		// even if it is closed at once.
		m_Seen.Add(_id);
		Singleton<SaveGameManager>.Instance.WriteSaveGame(SAVE_ID);

		TutorialPopup.m_CurrentTutorial = _id;
		m_TutorialOpen = true;
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.TutorialPopup, 0, null, "Popups", 0);
	}

	#region SAVE
	private void LoadData(BinaryReader _reader)
	{
		m_Seen.Clear();
		// Reads the count and then that many int ids, the format SaveData writes.
		int _count = 0;
		DravatroSerializer<int>.Read(_reader, ref _count);
		for(int i = 0; i < _count; i++)
		{
			int _id = 0;
			DravatroSerializer<int>.Read(_reader, ref _id);
			m_Seen.Add((TUTORIAL_ID)_id);
		}
	}

	private void SaveData(BinaryWriter _writer)
	{
		DravatroSerializer<int>.Write(_writer, m_Seen.Count);
		foreach(TUTORIAL_ID _id in m_Seen)
		{
			DravatroSerializer<int>.Write(_writer, (int)_id);
		}
	}

	private void ResetData()
	{
		m_Seen.Clear();
	}
	#endregion
}
