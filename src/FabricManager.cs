using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Posts the game's sound events to Fabric by their names. Sounds and music follow the options.
/// </summary>
public class FabricManager : Singleton<FabricManager>
{
	private FabricManagerID.SoundEvent	m_CurrentMusic	= FabricManagerID.SoundEvent.NONE;
	// The sound effects playing (with their source, null in 2D) and the day's ambience, so turning
	// sounds off stops them and turning them on brings the ambience back.
	private List<KeyValuePair<FabricManagerID.SoundEvent, GameObject>>	m_PlayingSFX	= new List<KeyValuePair<FabricManagerID.SoundEvent, GameObject>>();
	private FabricManagerID.SoundEvent	m_Ambience		= FabricManagerID.SoundEvent.NONE;
	private bool						m_Sounds_ON		= true;

	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();
	}

	// Follows the sounds option as the options and pause popups flip it.
	void Update()
	{
		bool _on = Singleton<ProgressionManager>.Instance.Sounds_ON;
		if(_on == m_Sounds_ON)
		{
			return;
		}
		m_Sounds_ON = _on;
		if(!_on)
		{
			foreach(KeyValuePair<FabricManagerID.SoundEvent, GameObject> _sfx in m_PlayingSFX)
			{
				Post(_sfx.Key, Fabric.EventAction.StopSound, _sfx.Value);
			}
			m_PlayingSFX.Clear();
		}
		else
		{
			PlaySFX_2D(m_Ambience);
		}
	}

	public void PlaySFX_2D(FabricManagerID.SoundEvent _event)
	{
		PlaySFX_3D(_event, null);
	}

	public void PlaySFX_3D(FabricManagerID.SoundEvent _event, GameObject _source)
	{
		if(_source == null && (_event == FabricManagerID.SoundEvent.mi_pl_morning || _event == FabricManagerID.SoundEvent.mi_pl_noon || _event == FabricManagerID.SoundEvent.mi_pl_night))
		{
			m_Ambience = _event;
		}
		if(_event != FabricManagerID.SoundEvent.NONE && Singleton<ProgressionManager>.Instance.Sounds_ON)
		{
			KeyValuePair<FabricManagerID.SoundEvent, GameObject> _sfx = new KeyValuePair<FabricManagerID.SoundEvent, GameObject>(_event, _source);
			if(!m_PlayingSFX.Contains(_sfx))
			{
				m_PlayingSFX.Add(_sfx);
			}
			Post(_event, Fabric.EventAction.PlaySound, _source);
		}
	}

	public void StopSFX_2D(FabricManagerID.SoundEvent _event)
	{
		StopSFX_3D(_event, null);
	}

	public void StopSFX_3D(FabricManagerID.SoundEvent _event, GameObject _source)
	{
		if(_event != FabricManagerID.SoundEvent.NONE)
		{
			if(_event == m_Ambience)
			{
				m_Ambience = FabricManagerID.SoundEvent.NONE;
			}
			m_PlayingSFX.RemoveAll(_sfx => _sfx.Key == _event && (_source == null || _sfx.Value == _source));
			Post(_event, Fabric.EventAction.StopSound, _source);
		}
	}

	// Only one track at a time: the previous one is stopped first. Looping is the event's own setting.
	public void PlayMusic(FabricManagerID.SoundEvent _music, bool _loop)
	{
		if(_music == FabricManagerID.SoundEvent.NONE || !Singleton<ProgressionManager>.Instance.Music_ON)
		{
			return;
		}
		StopMusic();
		m_CurrentMusic = _music;
		Post(_music, Fabric.EventAction.PlaySound, null);
	}

	public void StopMusic()
	{
		if(m_CurrentMusic != FabricManagerID.SoundEvent.NONE)
		{
			Post(m_CurrentMusic, Fabric.EventAction.StopSound, null);
			m_CurrentMusic = FabricManagerID.SoundEvent.NONE;
		}
	}

	public bool IsAudioPlaying(FabricManagerID.SoundEvent _event)
	{
		return Fabric.EventManager.Instance.IsEventActive(_event.ToString(), null);
	}

	private void Post(FabricManagerID.SoundEvent _event, Fabric.EventAction _action, GameObject _source)
	{
		Fabric.EventManager.Instance.PostEvent(_event.ToString(), _action, _source);
	}
}
