// Stand-in for the Unity 4 engine (UnityEngine): engine components and assets (animation, colliders, physics, navigation, camera, renderers, materials).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
	}

	// legacy animation: a clip plays for its length
	public class Animation : Behaviour
	{
		List<string> m_Names = new List<string>();
		List<AnimationClip> m_Clips = new List<AnimationClip>();
		AnimationClip m_Clip;
		[NonSerialized] string m_Playing;
		[NonSerialized] float m_Time;
		[NonSerialized] List<string> m_Queue = new List<string>();

		public void AddClip(AnimationClip clip, string newName)
		{
			int i = m_Names.IndexOf(newName);
			if (i >= 0) m_Clips[i] = clip;
			else { m_Names.Add(newName); m_Clips.Add(clip); }
			if (m_Clip == null) m_Clip = clip;
		}
		AnimationClip GetClip(string name) { int i = m_Names.IndexOf(name); return i >= 0 ? m_Clips[i] : null; }

		public bool Play()
		{
			int i = m_Clips.IndexOf(m_Clip);
			return i >= 0 && Play(m_Names[i]);
		}
		public bool Play(string animation)
		{
			if (GetClip(animation) == null) return false;
			m_Playing = animation;
			m_Time = 0;
			m_Queue.Clear();
			return true;
		}
		public void PlayQueued(string animation)
		{
			if (m_Playing == null) Play(animation);
			else if (GetClip(animation) != null) m_Queue.Add(animation);
		}
		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// Both overloads switch to the clip at once and clear the queue, whereas Unity blends into
		/// the clip over the fade length.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public bool isPlaying { get { return m_Playing != null; } }
		public bool IsPlaying(string name) { return m_Playing != null && m_Playing == name; }
		public void Stop() { m_Playing = null; m_Queue.Clear(); }

		internal override void Tick(float dt)
		{
			if (m_Playing == null) return;
			m_Time += dt;
			AnimationClip c = GetClip(m_Playing);
			if (c != null && m_Time < c.length) return;
			m_Playing = null;
			if (m_Queue.Count > 0)
			{
				string next = m_Queue[0];
				m_Queue.RemoveAt(0);
				m_Playing = next;
				m_Time = 0;
			}
		}
	}

	// Mecanim: keeps its parameters; the current state is the host-set default state (full path, e.g. "Base.Idle")
	public class Animator : Behaviour
	{
		public string defaultState = "";
		public float speed = 1f;
		Dictionary<string, object> m_Params = new Dictionary<string, object>();

		public void SetBool(string name, bool value) { m_Params[name] = value; }
		public void SetFloat(string name, float value) { m_Params[name] = value; }
		/// <summary>
		/// The layer and the parameters are ignored, and the host-set default state is always
		/// reported, whereas Unity reports the state the controller has reached.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(StringToHash(defaultState)); }

		// CRC-32 of the name, as an int
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}
	}

	public struct AnimatorStateInfo
	{
		readonly int m_Hash;
		internal AnimatorStateInfo(int hash) { m_Hash = hash; }
		public int nameHash { get { return m_Hash; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>
		/// Colliders other than BoxCollider get zero-size bounds at their position here, whereas
		/// Unity gives the shape's world extent.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					Vector3 p = t.TransformPoint(corner);
					for (int k = 0; k < 3; k++) { lo[k] = Math.Min(lo[k], p[k]); hi[k] = Math.Max(hi[k], p[k]); }
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// This never reports sleeping, and WakeUp does nothing, whereas Unity bodies fall asleep
		/// when at rest.
		/// </summary>
		public bool IsSleeping() { return false; }
		public void WakeUp() { }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;

		// against the bounds of enabled colliders on active objects
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			bool found = false;
			foreach (GameObject go in Engine.s_All)
			{
				if (go.m_Destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.m_Components)
				{
					float d;
					if (c is Collider col && col.enabled && !col.m_Destroyed && Hit(col.bounds, ray, out d) && d <= best)
					{
						best = d;
						found = true;
						hitInfo = new RaycastHit { collider = col, point = ray.GetPoint(d) };
					}
				}
			}
			return found;
		}
		static bool Hit(Bounds b, Ray r, out float dist)
		{
			float tmin = 0, tmax = float.MaxValue;
			Vector3 lo = b.min, hi = b.max;
			dist = 0;
			for (int k = 0; k < 3; k++)
			{
				float o = r.origin[k], d = r.direction[k];
				if (Math.Abs(d) < 1e-8f) { if (o < lo[k] || o > hi[k]) return false; continue; }
				float t1 = (lo[k] - o) / d, t2 = (hi[k] - o) / d;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
				tmin = Math.Max(tmin, t1);
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			dist = tmin;
			return true;
		}
	}

	public struct LayerMask
	{
		static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Windows", "Popups", "Interactive", "Ground" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName); }
	}

	// moves its object in a straight line on the horizontal plane toward the destination
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, angularSpeed = 120f;
		Vector3 m_Destination, m_Velocity;
		bool m_HasPath, m_Stopped;

		public Vector3 destination { get { return m_HasPath ? m_Destination : transform.position; } set { SetDestination(value); } }
		/// <summary>
		/// This always returns true and the agent heads straight at the target, with no navmesh
		/// path, obstacle avoidance or acceleration as in Unity's agent.
		/// </summary>
		public bool SetDestination(Vector3 target) { m_Destination = target; m_HasPath = true; return true; }
		public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		public void Stop() { m_Stopped = true; m_Velocity = Vector3.zero; }
		public void Resume() { m_Stopped = false; }

		static Vector3 Flat(Vector3 v) { v.y = 0; return v; }
		internal override void Tick(float dt)
		{
			if (!m_HasPath || m_Stopped) return;
			Transform t = transform;
			Vector3 d = Flat(m_Destination - t.position);
			float dist = d.magnitude, step = speed * dt;
			if (dist <= step)
			{
				t.position = new Vector3(m_Destination.x, t.position.y, m_Destination.z);
				m_HasPath = false;
				m_Velocity = Vector3.zero;
				return;
			}
			Vector3 dir = d / dist;
			t.position = t.position + dir * step;
			m_Velocity = dir * speed;
			// The facing snaps in one step rather than turning at angularSpeed degrees per second
			// as in Unity.
			if (angularSpeed > 0) t.rotation = Quaternion.LookRotation(dir);
		}
	}

	// a plain orthographic projection along the camera's transform, over the whole screen
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		float HalfWidth { get { return orthographicSize * Screen.width / Mathf.Max(1, Screen.height); } }
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((l.x / HalfWidth * 0.5f + 0.5f) * Screen.width, (l.y / orthographicSize * 0.5f + 0.5f) * Screen.height, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 l = new Vector3((position.x / Screen.width - 0.5f) * 2f * HalfWidth, (position.y / Screen.height - 0.5f) * 2f * orthographicSize, position.z);
			return transform.position + transform.rotation * l;
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.forward);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		Material[] m_Materials = new Material[0];
		[NonSerialized] bool m_Instanced;

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}
		public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value ?? new Material[0]; } }
		// the renderer's own copy of its first material, made on first use
		public Material material
		{
			get
			{
				if (!m_Instanced && m_Materials.Length > 0 && m_Materials[0] != null) m_Materials[0] = m_Materials[0].Copy();
				m_Instanced = true;
				return sharedMaterial;
			}
			set { sharedMaterial = value; m_Instanced = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Material : Object
	{
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		public int renderQueue = 2000;

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : Color.clear; }

		internal virtual Material Copy()
		{
			Material m = (Material)ShallowCopy();
			m.m_Colors = new Dictionary<string, Color>(m_Colors);
			m.m_Destroyed = false;
			m.name = name + " (Instance)";
			return m;
		}
	}

	public class ProceduralPropertyDescription
	{
		public string name;
	}

	// Substance material: its inputs hold the colours set on them
	public class ProceduralMaterial : Material
	{
		ProceduralPropertyDescription[] m_Inputs;
		Dictionary<string, Color> m_Procedural = new Dictionary<string, Color>();

		public ProceduralMaterial(params string[] inputNames)
		{
			m_Inputs = Array.ConvertAll(inputNames, n => new ProceduralPropertyDescription { name = n });
		}
		public ProceduralPropertyDescription[] GetProceduralPropertyDescriptions() { return m_Inputs; }
		public void SetProceduralColor(string inputName, Color value) { m_Procedural[inputName] = value; }
		/// <summary>
		/// This does nothing here, whereas in Unity it regenerates the textures from the inputs set
		/// on the material.
		/// </summary>
		public void RebuildTextures() { }

		internal override Material Copy()
		{
			ProceduralMaterial m = (ProceduralMaterial)base.Copy();
			m.m_Procedural = new Dictionary<string, Color>(m_Procedural);
			return m;
		}
	}

	public class Sprite : Object { }

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}

	public class LightmapData { }
}
