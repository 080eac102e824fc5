/*
 * Works out the house level from ProgressionManager's furniture-added count and tells listeners
 * when it changes. Awake seeds the level without firing any callback. Update then recomputes it
 * every frame and, on a change, stores the new level before calling the change callback and, only
 * when the level rose, the level-up callback.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The house level, from the furniture added: a level is reached once that many pieces were added,
/// and pays its coin bonus on the day's results. Created on demand, kept across levels.
/// </summary>
public class HouseLevelManager : MonoBehaviour
{
	[System.Serializable]
	public class HouseLevelData
	{
		public int		m_FurnitureAddedNedded;
		public float	m_Bonus_Coins;

		public HouseLevelData(int _furniture, float _bonus)
		{
			m_FurnitureAddedNedded	= _furniture;
			m_Bonus_Coins			= _bonus;
		}
	}

	/// <summary>
	/// Thresholds must stay ascending, because LevelFor keeps the last entry whose threshold is
	/// met.
	/// </summary>
	List<HouseLevelData> m_Levels = new List<HouseLevelData>()
	{
		new HouseLevelData(0,	1.0f),
		new HouseLevelData(3,	1.1f),
		new HouseLevelData(6,	1.2f),
		new HouseLevelData(10,	1.3f),
		new HouseLevelData(15,	1.5f)
	};

	public System.Action	m_CallbackLevelChange;
	public System.Action	m_CallbackLevelUP;

	int	m_CurrentLevelHouse;

	static HouseLevelManager m_Instance;

	public static HouseLevelManager Instance
	{
		get
		{
			if(m_Instance == null)
				m_Instance = new GameObject("HouseLevelManager").AddComponent<HouseLevelManager>();
			return m_Instance;
		}
	}

	public int CurrentLevelHouse
	{
		get { return m_CurrentLevelHouse; }
	}

	public HouseLevelData CurrentLevelHouseData
	{
		get { return m_Levels[m_CurrentLevelHouse]; }
	}

	public HouseLevelData GetLevelData(int _level)
	{
		return m_Levels[_level];
	}

	void Awake()
	{
		m_Instance = this;
		DontDestroyOnLoad(gameObject);
		m_CurrentLevelHouse = LevelFor(Singleton<ProgressionManager>.Instance.FurnitureAdded);
	}

	void OnDestroy()
	{
		if(m_Instance == this)
			m_Instance = null;
	}

	/// <summary>
	/// Returns an index from 0 to Count-1. For example, 7 pieces pass the 0, 3 and 6 thresholds but
	/// not 10, giving level 2 and a 1.2 bonus; a count below every threshold stays at 0.
	/// </summary>
	int LevelFor(int _furnitureAdded)
	{
		int _level = 0;
		for(int i = 0; i < m_Levels.Count; i++)
		{
			if(_furnitureAdded >= m_Levels[i].m_FurnitureAddedNedded)
				_level = i;
		}
		return _level;
	}

	// Follows the furniture added.
	void Update()
	{
		int _level = LevelFor(Singleton<ProgressionManager>.Instance.FurnitureAdded);
		if(_level == m_CurrentLevelHouse)
			return;

		// A lower count still fires the change callback, but not the level-up one.
		bool _up = _level > m_CurrentLevelHouse;
		m_CurrentLevelHouse = _level;

		if(m_CallbackLevelChange != null)
			m_CallbackLevelChange();
		if(_up && m_CallbackLevelUP != null)
			m_CallbackLevelUP();
	}
}
