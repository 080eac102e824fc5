// Stand-in for the Fabric audio middleware's event manager: it keeps which named events are playing
// (per GameObject, null = 2D) and prints each play / stop. Nothing sounds.
// Names in this namespace must not match UnityEngine or System.Collections.Generic type names.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
	public enum EventAction
	{
		PlaySound,
		StopSound,
	}

	public class EventManager : MonoBehaviour
	{
		private static EventManager s_Instance;

		private List<KeyValuePair<string, GameObject>> m_Active = new List<KeyValuePair<string, GameObject>>();

		// Created on demand and kept across levels, as the scene's Fabric object would be.
		public static EventManager Instance
		{
			get
			{
				if(s_Instance == null)
				{
					GameObject _go = new GameObject("Fabric");
					DontDestroyOnLoad(_go);
					s_Instance = _go.AddComponent<EventManager>();
				}
				return s_Instance;
			}
		}

		public void PostEvent(string _eventName, EventAction _action, GameObject _parent)
		{
			Debug.Log("[Fabric] " + _action + " " + _eventName);
			if(_action == EventAction.PlaySound)
			{
				if(!m_Active.Exists(_e => _e.Key == _eventName && _e.Value == _parent))
				{
					m_Active.Add(new KeyValuePair<string, GameObject>(_eventName, _parent));
				}
			}
			else
			{
				m_Active.RemoveAll(_e => _e.Key == _eventName && (_parent == null || _e.Value == _parent));
			}
		}

		// A null parent matches the event on any object.
		public bool IsEventActive(string _eventName, GameObject _parent)
		{
			return m_Active.Exists(_e => _e.Key == _eventName && (_parent == null || _e.Value == _parent));
		}
	}
}
