// Stand-in for the Unity 4 engine (UnityEngine): the frame loop, messages, Instantiate/Destroy, levels, and the host API (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> s_All = new List<GameObject>();
		internal static int s_PrefabDepth, s_DeferDepth;
		static bool s_InFrame;
		static string s_PendingLevel;
		static Dictionary<string, Action> s_Levels = new Dictionary<string, Action>();
		static List<Object> s_PendingDestroy = new List<Object>();
		class Timer { public MonoBehaviour m_Target; public string m_Method; public float m_Due; }
		static List<Timer> s_Timers = new List<Timer>();
		static HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static bool QuitRequested;
		// exceptions thrown by the game's message handlers (Unity logs them and goes on)
		public static readonly List<Exception> Errors = new List<Exception>();

		public static List<GameObject> Objects { get { return new List<GameObject>(s_All); } }

		public static void RegisterLevel(string name, Action build) { s_Levels[name] = build; }

		public static IDisposable PrefabScope() { s_PrefabDepth++; return new Scope(); }
		sealed class Scope : IDisposable
		{
			bool m_Done;
			public void Dispose() { if (!m_Done) { m_Done = true; s_PrefabDepth--; } }
		}

		public static void Frame(float deltaTime)
		{
			if (s_PendingLevel != null) LoadNow();
			s_InFrame = true;
			try
			{
				Time.Tick(deltaTime);
				Input.Tick();
				for (int pass = 0; pass < 8; pass++)
				{
					bool any = false;
					foreach (MonoBehaviour mb in Behaviours())
						if (!mb.m_Started && Running(mb)) { mb.m_Started = true; any = true; Call(mb, "Start"); }
					if (!any) break;
				}
				Triggers();
				// FixedUpdate is never called here, whereas Unity runs it on its fixed time step
				// alongside physics.
				foreach (MonoBehaviour mb in Behaviours()) if (mb.m_Started && Running(mb)) Call(mb, "Update");
				RunTimers();
				foreach (GameObject go in s_All.ToArray())
					if (!go.m_Destroyed && go.activeInHierarchy)
						foreach (Component c in go.m_Components.ToArray())
							if (!c.m_Destroyed && (!(c is Behaviour b) || b.enabled)) c.Tick(Time.deltaTime);
				foreach (MonoBehaviour mb in Behaviours()) if (mb.m_Started && Running(mb)) Call(mb, "LateUpdate");
				foreach (MonoBehaviour mb in Behaviours()) if (mb.m_Started && Running(mb)) Call(mb, "OnGUI");
			}
			finally { s_InFrame = false; }
			FlushDestroys();
			if (s_PendingLevel != null) LoadNow();
		}

		public static void Reset()
		{
			s_InFrame = false;
			s_PendingLevel = null;
			s_PrefabDepth = 0;
			s_DeferDepth = 0;
			for (int pass = 0; pass < 5 && s_All.Count > 0; pass++)
				foreach (GameObject go in s_All.ToArray()) if (go.m_Transform.m_Parent == null) DestroyNow(go);
			s_All.Clear();
			s_PendingDestroy.Clear();
			s_Levels.Clear();
			s_Timers.Clear();
			s_Touching.Clear();
			Resources.s_Assets.Clear();
			Input.Reset();
			Time.Reset();
			Screen.width = 1280;
			Screen.height = 720;
			Screen.dpi = 96f;
			Application.s_Level = "";
			QuitRequested = false;
			Errors.Clear();
		}

		// sends OnApplicationPause(paused), as the OS going to / coming from background does
		public static void ApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }

		internal static void Quit()
		{
			if (QuitRequested) return;
			QuitRequested = true;
			Broadcast("OnApplicationQuit");
		}

		static void Broadcast(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in Behaviours()) if (mb.m_Awoken && mb.m_GO.activeInHierarchy) Call(mb, message, args);
		}

		// ---- levels
		internal static void LoadLevel(string name)
		{
			s_PendingLevel = name;
			if (!s_InFrame) { FlushDestroys(); LoadNow(); }
		}
		static void LoadNow()
		{
			string name = s_PendingLevel;
			s_PendingLevel = null;
			Action build;
			if (!s_Levels.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' is not registered"); return; }
			foreach (GameObject go in s_All.ToArray())
				if (go.m_Transform.m_Parent == null && !go.m_KeepOnLoad) DestroyNow(go);
			Application.s_Level = name;
			s_DeferDepth++;
			try { build(); }
			finally { s_DeferDepth--; }
			RefreshRoots();
		}
		static void RefreshRoots()
		{
			foreach (GameObject go in s_All.ToArray()) if (go.m_Transform.m_Parent == null) Refresh(go);
		}

		internal static void KeepOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.m_GO;
			if (ReferenceEquals(go, null)) return;
			while (go.m_Transform.m_Parent != null) go = go.m_Transform.m_Parent.m_GO;
			go.m_KeepOnLoad = true;
		}

		internal static Object FindOfType(Type type)
		{
			foreach (GameObject go in s_All)
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		// ---- messages and the component life cycle
		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject go in s_All)
				foreach (Component c in go.m_Components)
					if (c is MonoBehaviour mb) l.Add(mb);
			return l;
		}
		static bool Running(MonoBehaviour mb) { return mb.m_OnEnabled && !mb.m_Destroyed && !mb.m_GO.m_Destroyed; }

		internal static void Refresh(GameObject go)
		{
			if (s_DeferDepth > 0 || go.m_IsAsset || go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray()) Sync(c);
			foreach (Transform t in go.m_Transform.m_Children.ToArray()) Refresh(t.m_GO);
		}
		// Awake once the object is active, then OnEnable / OnDisable as the active-and-enabled state changes
		internal static void Sync(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			GameObject go = c.m_GO;
			if (mb == null || s_DeferDepth > 0 || go.m_IsAsset || go.m_Destroyed || c.m_Destroyed) return;
			bool active = go.activeInHierarchy;
			if (active && !mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Call(mb, "Awake");
				if (mb.m_Destroyed || go.m_Destroyed) return;
				active = go.activeInHierarchy;
			}
			bool on = active && mb.m_Awoken && mb.enabled;
			if (on == mb.m_OnEnabled) return;
			mb.m_OnEnabled = on;
			Call(mb, on ? "OnEnable" : "OnDisable");
		}

		static MethodInfo Find(Type type, string name, int argc)
		{
			MethodInfo m;
			if (s_Methods.TryGetValue((type, name, argc), out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == argc && !mi.IsGenericMethodDefinition) { m = mi; break; }
			s_Methods[(type, name, argc)] = m;
			return m;
		}

		internal static bool Call(Component c, string name, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), name, args.Length);
			if (m == null) return false;
			Invoke(c, m, args);
			return true;
		}
		static void Invoke(Component c, MethodInfo m, object[] args)
		{
			try { m.Invoke(c, args); }
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Errors.Add(inner);
				Console.WriteLine("Exception in " + c.GetType().Name + "." + m.Name + ": " + inner);
			}
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (!go.m_Destroyed && (go.m_IsAsset || go.activeInHierarchy))
				foreach (Component c in go.m_Components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
					MethodInfo m = Find(c.GetType(), name, hasValue ? 1 : 0) ?? Find(c.GetType(), name, hasValue ? 0 : 1);
					if (m == null) continue;
					received = true;
					ParameterInfo[] ps = m.GetParameters();
					object arg = hasValue ? value : ps.Length > 0 && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null;
					Invoke(c, m, ps.Length == 0 ? new object[0] : new object[] { arg });
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- Invoke timers
		internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
		{
			s_Timers.Add(new Timer { m_Target = mb, m_Method = method, m_Due = Time.time + delay });
		}
		internal static void CancelInvokes(MonoBehaviour mb, string method)
		{
			s_Timers.RemoveAll(t => ReferenceEquals(t.m_Target, mb) && (method == null || t.m_Method == method));
		}
		static void RunTimers()
		{
			List<Timer> due = s_Timers.FindAll(t => t.m_Due <= Time.time + 1e-5f);
			due.Sort((a, b) => a.m_Due.CompareTo(b.m_Due));
			foreach (Timer t in due)
			{
				if (!s_Timers.Remove(t)) continue;
				if (!t.m_Target.m_Destroyed && !t.m_Target.m_GO.m_Destroyed) Call(t.m_Target, t.m_Method);
			}
		}

		// ---- triggers: enabled colliders on active objects, at least one a trigger, bounds overlapping
		static void Triggers()
		{
			List<Collider> cols = new List<Collider>();
			foreach (GameObject go in s_All)
				if (!go.m_Destroyed && go.activeInHierarchy)
					foreach (Component c in go.m_Components)
						if (c is Collider col && col.enabled && !col.m_Destroyed) cols.Add(col);
			Bounds[] bounds = new Bounds[cols.Count];
			for (int i = 0; i < cols.Count; i++) bounds[i] = cols[i].bounds;
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider, string)> sends = new List<(Collider, Collider, string)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					// Unlike Unity, no Rigidbody is needed on either side, and a pair that stops
					// overlapping simply drops out of s_Touching, so OnTriggerExit is never sent.
					if (a.m_GO == b.m_GO || (!a.isTrigger && !b.isTrigger) || !bounds[i].Intersects(bounds[j])) continue;
					now.Add((a, b));
					string msg = s_Touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
					sends.Add((a, b, msg));
					sends.Add((b, a, msg));
				}
			s_Touching = now;
			foreach ((Collider self, Collider other, string msg) in sends)
			{
				if (self.m_Destroyed || other.m_Destroyed) continue;
				foreach (Component c in self.m_GO.m_Components.ToArray())
					if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Call(mb, msg, other);
			}
		}

		// ---- Destroy (end of frame) and Instantiate
		internal static void Destroy(Object o)
		{
			if (ReferenceEquals(o, null) || o.m_Destroyed || s_PendingDestroy.Contains(o)) return;
			s_PendingDestroy.Add(o);
		}
		static void FlushDestroys()
		{
			while (s_PendingDestroy.Count > 0)
			{
				Object[] list = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}
		static void DestroyNow(Object o)
		{
			if (o.m_Destroyed) return;
			if (o is GameObject go)
			{
				Kill(go);
				Transform p = go.m_Transform.m_Parent;
				if (p != null) p.m_Children.Remove(go.m_Transform);
			}
			else if (o is Component c)
			{
				if (c is Transform) return;
				if (c is MonoBehaviour mb) Ending(mb);
				c.m_Destroyed = true;
				c.m_GO.m_Components.Remove(c);
			}
			else o.m_Destroyed = true;
		}
		static void Kill(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray()) if (c is MonoBehaviour mb) Ending(mb);
			foreach (Transform t in go.m_Transform.m_Children.ToArray()) Kill(t.m_GO);
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
			go.m_Destroyed = true;
			s_All.Remove(go);
		}
		static void Ending(MonoBehaviour mb)
		{
			if (mb.m_GO.m_IsAsset) return;
			if (mb.m_OnEnabled) { mb.m_OnEnabled = false; Call(mb, "OnDisable"); }
			if (mb.m_Awoken) Call(mb, "OnDestroy");
			CancelInvokes(mb, null);
		}

		internal static Object Clone(Object original)
		{
			if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Material mat) return mat.Copy();
			GameObject src = original as GameObject ?? (original as Component)?.m_GO;
			if (ReferenceEquals(src, null)) return original.ShallowCopy();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root;
			s_DeferDepth++;
			try
			{
				root = CloneTree(src, null, map);
				foreach (KeyValuePair<Object, Object> kv in map)
					if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map, 0);
				root.m_Transform.m_LocalPosition = src.m_Transform.position;
				root.m_Transform.m_LocalRotation = src.m_Transform.rotation;
				root.m_Name = src.m_Name + "(Clone)";
			}
			finally { s_DeferDepth--; }
			Refresh(root);
			return map[original];
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.m_Name);
			go.m_Active = src.m_Active;
			go.layer = src.layer;
			map[src] = go;
			map[src.m_Transform] = go.m_Transform;
			if (parent != null) { go.m_Transform.m_Parent = parent; parent.m_Children.Add(go.m_Transform); }
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform t in src.m_Transform.m_Children) CloneTree(t.m_GO, go.m_Transform, map);
			return go;
		}

		// Unity's serialization: public fields, not [NonSerialized]; the stand-ins keep all their state
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					bool stub = t.Assembly == typeof(Object).Assembly;
					// Private fields of game types are skipped here even when marked
					// [SerializeField], whereas Unity copies such fields on Instantiate.
					if (!stub && !f.IsPublic) continue;
					object v;
					if (CopyValue(f.GetValue(src), map, depth, stub, out v)) f.SetValue(dst, v);
				}
		}
		static bool Own(Type t) { return t.Namespace == null || !t.Namespace.StartsWith("System"); }
		static bool CopyValue(object v, Dictionary<Object, Object> map, int depth, bool stub, out object r)
		{
			r = v;
			if (v == null || v is string) return true;
			if (v is Object o) { Object m; if (map.TryGetValue(o, out m)) r = m; return true; }
			Type t = v.GetType();
			bool serializable = t.IsDefined(typeof(SerializableAttribute), false);
			if (t.IsPrimitive || t.IsEnum) return true;
			if (t.IsValueType)
			{
				if (serializable && Own(t) && t.Assembly != typeof(Object).Assembly) CopyFields(v, v, map, depth + 1);
				return true;
			}
			if (depth > 7) return false;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) { object e; if (CopyValue(a.GetValue(i), map, depth + 1, stub, out e)) n.SetValue(e, i); }
				r = n;
				return true;
			}
			if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || (stub && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))))
			{
				if (v is IList list)
				{
					IList n = (IList)Activator.CreateInstance(t);
					foreach (object e in list) { object x; CopyValue(e, map, depth + 1, stub, out x); n.Add(x); }
					r = n;
				}
				else
				{
					IDictionary d = (IDictionary)v, n = (IDictionary)Activator.CreateInstance(t);
					foreach (DictionaryEntry e in d) { object x; CopyValue(e.Value, map, depth + 1, stub, out x); n[e.Key] = x; }
					r = n;
				}
				return true;
			}
			if (serializable && Own(t))
			{
				object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, n, map, depth + 1);
				r = n;
				return true;
			}
			return false;
		}
	}
}
