/*
 * Holds the player's progress and moves it to and from the save through the three methods Awake
 * registers with SaveGameManager. ResetData builds the defaults, SaveData writes a fixed order of
 * tagged values, and LoadData reads that same order back into locals, replacing the live state
 * only once everything has been read. The coin and music setters notify listeners or the audio
 * manager, while the save methods assign the fields directly and so trigger neither.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using DravatroSerialization;

/// <summary>
/// The player's progress: furniture, residents, coins, safe, options. Registered with the save at
/// Awake, so the saved values (or the Reset defaults) are there before any reader starts.
/// </summary>
public class ProgressionManager : Singleton<ProgressionManager>
{
	public class ColorInfo
	{
		public bool m_Owned;
		public bool m_Equipped;
	}

	public class FurnitureInfo
	{
		public bool			m_Unlock;
		public bool			m_inBox;
		public bool			m_Upgrade;
		public Color		m_Color		= Color.white;
		/// <summary>
		/// Holds one entry per ColorManager.COLORS value, filled by NewFurnitureInfo.
		/// </summary>
		public ColorInfo[]	m_ColorInfos;
	}

	public class CharacterInfo
	{
		public bool	m_Unlock;
		public bool	m_Man;
		public int	m_Hair;
		public int	m_Head;
		public int	m_Body;
		public int	m_Legs;
		public int	m_Shoes;
	}

	public class SaveInfo
	{
		/// <summary>
		/// Indexed by ItemsManager.TYPE value, none included, so the table has one entry per enum
		/// member (27).
		/// </summary>
		public FurnitureInfo[]		m_FurnitureInfo;
		public List<CharacterInfo>	m_CharacterInfo;
	}

	const string	SAVE_ID			= "ProgressionManager";
	// The main pair (0 a man, 1 a woman) and four friends: one slot per HUD face.
	const int		CHARACTER_COUNT	= 6;

	public System.Action	m_CallbackCoinsChange;

	SaveInfo	m_SaveGameInfo;
	int			m_Coins;
	int			m_FurnitureAdded;
	int			m_UpgradeSafe;
	bool		m_Music_ON	= true;
	bool		m_Sounds_ON	= true;

	public SaveInfo SaveGameInfo { get { return m_SaveGameInfo; } }

	public int Coins
	{
		get { return m_Coins; }
		// Fires the callback on every assignment, even when the value is unchanged.
		set
		{
			m_Coins = value;
			if(m_CallbackCoinsChange != null)
				m_CallbackCoinsChange();
		}
	}

	public int FurnitureAdded
	{
		// No callback here: HouseLevelManager polls this value every frame.
		get { return m_FurnitureAdded; }
		set { m_FurnitureAdded = value; }
	}

	public int UpgradeSafe
	{
		get { return m_UpgradeSafe; }
		set { m_UpgradeSafe = value; }
	}

	// FabricManager plays no music while this is off; turning it on starts the game music again.
	public bool Music_ON
	{
		get { return m_Music_ON; }
		// Every assignment calls the audio manager, so setting true while music already plays
		// still calls PlayMusic.
		set
		{
			m_Music_ON = value;
			if(m_Music_ON)
				Singleton<FabricManager>.Instance.PlayMusic(FabricManagerID.SoundEvent.mu_pl_game01, true);
			else
				Singleton<FabricManager>.Instance.StopMusic();
		}
	}

	// FabricManager plays no sound effect while this is off.
	public bool Sounds_ON
	{
		get { return m_Sounds_ON; }
		set { m_Sounds_ON = value; }
	}

	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();
		Singleton<SaveGameManager>.Instance.Register(SAVE_ID, LoadData, SaveData, ResetData);
	}

	#region SAVE
	void ResetData()
	{
		m_SaveGameInfo = new SaveInfo();
		// Sizing from the enum ties saves to it: adding a TYPE member makes older saves fail
		// LoadData's count check.
		m_SaveGameInfo.m_FurnitureInfo = new FurnitureInfo[System.Enum.GetValues(typeof(ItemsManager.TYPE)).Length];
		for(int i = 0; i < m_SaveGameInfo.m_FurnitureInfo.Length; i++)
		{
			m_SaveGameInfo.m_FurnitureInfo[i] = NewFurnitureInfo();
		}

		m_SaveGameInfo.m_CharacterInfo = new List<CharacterInfo>();
		for(int i = 0; i < CHARACTER_COUNT; i++)
		{
			CharacterInfo _info = new CharacterInfo();
			// Slots 0 and 1 start unlocked, and even slots are men. So slot 3 is a locked woman
			// with hair and head -1, while slot 4 is a locked man.
			_info.m_Unlock	= i < 2;
			_info.m_Man		= i % 2 == 0;
			// A friend's hair and head are picked when it first joins.
			_info.m_Hair	= i < 2 ? 0 : -1;
			_info.m_Head	= i < 2 ? 0 : -1;
			m_SaveGameInfo.m_CharacterInfo.Add(_info);
		}

		m_Coins				= 0;
		m_FurnitureAdded	= 0;
		m_UpgradeSafe		= 0;
		m_Music_ON			= true;
		m_Sounds_ON			= true;
	}

	/// <summary>
	/// Every colour starts neither owned nor equipped, and the colour field keeps its white
	/// default.
	/// </summary>
	static FurnitureInfo NewFurnitureInfo()
	{
		FurnitureInfo _info = new FurnitureInfo();
		_info.m_ColorInfos = new ColorInfo[System.Enum.GetValues(typeof(ColorManager.COLORS)).Length];
		for(int i = 0; i < _info.m_ColorInfos.Length; i++)
		{
			_info.m_ColorInfos[i] = new ColorInfo();
		}
		return _info;
	}

	/// <summary>
	/// The write order here is the format. LoadData reads the same values in the same order and
	/// types, and DravatroSerializer's type tags make any mismatch throw.
	/// </summary>
	void SaveData(BinaryWriter _writer)
	{
		DravatroSerializer<int>.Write(_writer, m_Coins);
		DravatroSerializer<int>.Write(_writer, m_FurnitureAdded);
		DravatroSerializer<int>.Write(_writer, m_UpgradeSafe);
		DravatroSerializer<bool>.Write(_writer, m_Music_ON);
		DravatroSerializer<bool>.Write(_writer, m_Sounds_ON);

		// Each table is preceded by its size, so LoadData can check it against the current enum
		// sizes and character count.
		DravatroSerializer<int>.Write(_writer, m_SaveGameInfo.m_FurnitureInfo.Length);
		foreach(FurnitureInfo _info in m_SaveGameInfo.m_FurnitureInfo)
		{
			DravatroSerializer<bool>.Write(_writer, _info.m_Unlock);
			DravatroSerializer<bool>.Write(_writer, _info.m_inBox);
			DravatroSerializer<bool>.Write(_writer, _info.m_Upgrade);
			DravatroSerializer<float>.Write(_writer, _info.m_Color.r);
			DravatroSerializer<float>.Write(_writer, _info.m_Color.g);
			DravatroSerializer<float>.Write(_writer, _info.m_Color.b);
			DravatroSerializer<float>.Write(_writer, _info.m_Color.a);
			DravatroSerializer<int>.Write(_writer, _info.m_ColorInfos.Length);
			foreach(ColorInfo _color in _info.m_ColorInfos)
			{
				DravatroSerializer<bool>.Write(_writer, _color.m_Owned);
				DravatroSerializer<bool>.Write(_writer, _color.m_Equipped);
			}
		}

		// Characters are written as a list count, and LoadData requires exactly CHARACTER_COUNT of
		// them.
		DravatroSerializer<int>.Write(_writer, m_SaveGameInfo.m_CharacterInfo.Count);
		foreach(CharacterInfo _info in m_SaveGameInfo.m_CharacterInfo)
		{
			DravatroSerializer<bool>.Write(_writer, _info.m_Unlock);
			DravatroSerializer<bool>.Write(_writer, _info.m_Man);
			DravatroSerializer<int>.Write(_writer, _info.m_Hair);
			DravatroSerializer<int>.Write(_writer, _info.m_Head);
			DravatroSerializer<int>.Write(_writer, _info.m_Body);
			DravatroSerializer<int>.Write(_writer, _info.m_Legs);
			DravatroSerializer<int>.Write(_writer, _info.m_Shoes);
		}
	}

	// A save whose tables do not have today's sizes throws, and the SaveGameManager resets it.
	void LoadData(BinaryReader _reader)
	{
		// Everything is read into locals and new objects, so a throw part way through leaves the
		// current state untouched.
		SaveInfo _save = new SaveInfo();
		int _coins = 0, _added = 0, _safe = 0;
		bool _music = true, _sounds = true;
		DravatroSerializer<int>.Read(_reader, ref _coins);
		DravatroSerializer<int>.Read(_reader, ref _added);
		DravatroSerializer<int>.Read(_reader, ref _safe);
		DravatroSerializer<bool>.Read(_reader, ref _music);
		DravatroSerializer<bool>.Read(_reader, ref _sounds);

		_save.m_FurnitureInfo = new FurnitureInfo[ReadCount(_reader, System.Enum.GetValues(typeof(ItemsManager.TYPE)).Length)];
		for(int i = 0; i < _save.m_FurnitureInfo.Length; i++)
		{
			FurnitureInfo _info = NewFurnitureInfo();
			DravatroSerializer<bool>.Read(_reader, ref _info.m_Unlock);
			DravatroSerializer<bool>.Read(_reader, ref _info.m_inBox);
			DravatroSerializer<bool>.Read(_reader, ref _info.m_Upgrade);
			DravatroSerializer<float>.Read(_reader, ref _info.m_Color.r);
			DravatroSerializer<float>.Read(_reader, ref _info.m_Color.g);
			DravatroSerializer<float>.Read(_reader, ref _info.m_Color.b);
			DravatroSerializer<float>.Read(_reader, ref _info.m_Color.a);
			// The count is only checked; the loop runs over the freshly built array, whose length
			// ReadCount has just confirmed.
			ReadCount(_reader, _info.m_ColorInfos.Length);
			foreach(ColorInfo _color in _info.m_ColorInfos)
			{
				DravatroSerializer<bool>.Read(_reader, ref _color.m_Owned);
				DravatroSerializer<bool>.Read(_reader, ref _color.m_Equipped);
			}
			_save.m_FurnitureInfo[i] = _info;
		}

		_save.m_CharacterInfo = new List<CharacterInfo>();
		int _characters = ReadCount(_reader, CHARACTER_COUNT);
		for(int i = 0; i < _characters; i++)
		{
			CharacterInfo _info = new CharacterInfo();
			DravatroSerializer<bool>.Read(_reader, ref _info.m_Unlock);
			DravatroSerializer<bool>.Read(_reader, ref _info.m_Man);
			DravatroSerializer<int>.Read(_reader, ref _info.m_Hair);
			DravatroSerializer<int>.Read(_reader, ref _info.m_Head);
			DravatroSerializer<int>.Read(_reader, ref _info.m_Body);
			DravatroSerializer<int>.Read(_reader, ref _info.m_Legs);
			DravatroSerializer<int>.Read(_reader, ref _info.m_Shoes);
			_save.m_CharacterInfo.Add(_info);
		}

		// Fields are assigned directly, so loading neither fires the coin callback nor starts or
		// stops music.
		m_SaveGameInfo		= _save;
		m_Coins				= _coins;
		m_FurnitureAdded	= _added;
		m_UpgradeSafe		= _safe;
		m_Music_ON			= _music;
		m_Sounds_ON			= _sounds;
	}

	/// <summary>
	/// Reads one tagged int and throws InvalidDataException unless it equals _expected, so callers
	/// may size arrays from either value.
	/// </summary>
	static int ReadCount(BinaryReader _reader, int _expected)
	{
		int _count = 0;
		DravatroSerializer<int>.Read(_reader, ref _count);
		if(_count != _expected)
			throw new InvalidDataException("ProgressionManager : " + _count + " entries, " + _expected + " expected");
		return _count;
	}

	#endregion
}
