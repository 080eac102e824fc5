using UnityEngine;

/// <summary>
/// One live instance of T: found in the scene or created on a new GameObject named after T.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T	m_Instance;

	// Set by a subclass before base.Awake() to keep the object across level loads.
	protected bool		m_DontDestroyOnLoad = false;

	public static T Instance
	{
		get
		{
			if(m_Instance == null)
			{
				m_Instance = (T)FindObjectOfType(typeof(T));
				if(m_Instance == null)
				{
					m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return m_Instance;
		}
	}

	public virtual void Awake()
	{
		m_Instance = this as T;
		if(m_DontDestroyOnLoad)
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	public virtual void OnDestroy()
	{
		if(m_Instance == this)
		{
			m_Instance = null;
		}
	}
}
