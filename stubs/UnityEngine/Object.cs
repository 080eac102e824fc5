// Stand-in for the Unity 4 engine (UnityEngine): Object (fake null), Component, Behaviour, MonoBehaviour, attributes.
using System;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal string m_Name = "";
		[NonSerialized] internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool da = Dead(a), db = Dead(b);
			// Any two dead references compare equal here; Unity compares two non-null objects by
			// instance ID, so two different destroyed objects are unequal there.
			return da || db ? da && db : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original) { return Engine.Clone(original); }
		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static void DontDestroyOnLoad(Object target) { Engine.KeepOnLoad(target); }
		public static Object FindObjectOfType(Type type) { return Engine.FindOfType(type); }
		public static T FindObjectOfType<T>() where T : Object { return Engine.FindOfType(typeof(T)) as T; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GO;

		public GameObject gameObject { get { return m_GO; } }
		public Transform transform { get { return m_GO.m_Transform; } }
		public override string name { get { return m_GO.name; } set { m_GO.name = value; } }

		public T GetComponent<T>() where T : Component { return m_GO.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return m_GO.GetComponentsInChildren<T>(includeInactive); }

		// Unity 4 shortcut properties
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		// per-frame work of engine components (agents, animations)
		internal virtual void Tick(float deltaTime) { }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled == value) return; m_Enabled = value; if (m_GO != null) Engine.Sync(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_Awoken, m_OnEnabled, m_Started;

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
