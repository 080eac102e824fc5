using UnityEngine;

/// <summary>
/// Posts the game's sound events to Fabric by their names. Sounds and music follow the options.
/// </summary>
public class FabricManager : Singleton<FabricManager>
{
	private FabricManagerID.SoundEvent	m_CurrentMusic	= FabricManagerID.SoundEvent.NONE;

	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();
	}

	public void PlaySFX_2D(FabricManagerID.SoundEvent _event)
	{
		PlaySFX_3D(_event, null);
	}

	public void PlaySFX_3D(FabricManagerID.SoundEvent _event, GameObject _source)
	{
		if(_event != FabricManagerID.SoundEvent.NONE && Singleton<ProgressionManager>.Instance.Sounds_ON)
		{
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
