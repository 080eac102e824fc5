// The start's builder: makes GameObjects as a scene or a prefab holds them, with their inspector values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Build
{
	// The UI lives far above the house (the world camera looks down on it from y = 100).
	public const float UI_Y = 5000f;
	static readonly Assembly s_Game = typeof(AnimWindow).Assembly;

	// How many objects the lists and arrays the code indexes hold.
	static readonly Dictionary<string, int> s_Len = new Dictionary<string, int>
	{
		{ "m_FrameCurrentLevel", 5 }, { "m_LabelFurnitureNeeded", 5 }, { "m_LabelLevel", 5 }, { "m_Stars", 3 },
		{ "oCloudList", 3 }, { "m_DrvCorners", 4 }, { "m_UpDnBars", 2 }, { "m_SideBars", 2 },
	};

	// The texts of the buttons, by handler (the part after the first '_').
	static readonly Dictionary<string, string> s_Captions = new Dictionary<string, string>
	{
		{ "Play", "ID_Button_Play" }, { "Option", "ID_Button_Options" }, { "Help", "ID_Button_Help" }, { "Credits", "ID_Button_Credits" },
		{ "OK", "ID_Button_OK" }, { "Resume", "ID_Button_Resume" }, { "Quit", "ID_Button_Quit" }, { "Button1", "ID_Button_No" },
		{ "Button2", "ID_Button_Yes" }, { "Back", "ID_Button_Back" }, { "Next", "ID_Button_Next" }, { "Music", "ID_Option_Music" },
		{ "Sounds", "ID_Option_Sounds" }, { "Color00", "ID_Button_Buy" }, { "Color01", "ID_Button_Buy" }, { "Color02", "ID_Button_Buy" },
		{ "Color03", "ID_Button_Buy" },
	};

	public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	// Adds the component, lets the caller set what matters, then wires the rest (Fill).
	public static T Add<T>(GameObject g, Action<T> set = null) where T : Component
	{
		T c = g.AddComponent<T>();
		if (set != null) set(c);
		Fill(c, g, 0);
		return c;
	}

	public static T Child<T>(Transform parent, string name, float x = 0, float y = 0, float z = 0) where T : Component
	{
		return Add<T>(Go(name, parent, x, y, z));
	}

	static bool Auto(Type t)
	{
		return t == typeof(GameObject) || t == typeof(Material) || (typeof(Component).IsAssignableFrom(t) && t != typeof(Camera));
	}

	// As Unity's serializer, no string, list, array or serializable class is left null; and as the
	// scene's author, each object field still empty gets a child named after it carrying its type.
	static void Fill(object o, GameObject host, int depth)
	{
		foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			if (f.DeclaringType.Assembly != s_Game || f.IsInitOnly || f.GetValue(o) != null || typeof(Delegate).IsAssignableFrom(t)) continue;
			bool hide = f.IsDefined(typeof(HideInInspector), false);
			int n;
			s_Len.TryGetValue(f.Name, out n);
			object v = null;
			if (t == typeof(string)) v = "";
			else if (t.IsArray) v = Many(t.GetElementType(), hide ? 0 : n, f.Name, host, depth);
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in Many(t.GetGenericArguments()[0], hide ? 0 : n, f.Name, host, depth)) l.Add(e);
				v = l;
			}
			else if (Auto(t)) v = hide ? null : New(t, f.Name, host, depth);
			else if (t.IsClass && t.Assembly == s_Game && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null && depth < 3)
			{
				v = Activator.CreateInstance(t);
				Fill(v, host, depth + 1);
			}
			if (v != null) f.SetValue(o, v);
		}
	}

	static Array Many(Type t, int n, string name, GameObject host, int depth)
	{
		Array a = Array.CreateInstance(t, Auto(t) ? n : 0);
		for (int i = 0; i < a.Length; i++) a.SetValue(New(t, name + i, host, depth), i);
		return a;
	}

	static object New(Type t, string name, GameObject host, int depth)
	{
		if (t == typeof(Material)) return new Material { name = name };
		if (depth > 3) return null;
		GameObject g = Go(name, host.transform);
		if (t == typeof(GameObject)) return g;
		if (t == typeof(Transform)) return g.transform;
		if (t == typeof(MenuButton)) return Wire(g, null, null);
		Component c = g.AddComponent(t == typeof(Renderer) ? typeof(MeshRenderer) : t == typeof(Collider) ? typeof(BoxCollider) : t == typeof(UIWidget) ? typeof(UISprite) : t);
		if (t.Assembly == s_Game) Fill(c, g, depth + 1);
		return c;
	}

	public static AnimationClip Clip(Animation a, string name, float length)
	{
		AnimationClip c = new AnimationClip { name = name, length = length };
		a.AddClip(c, name);
		return c;
	}

	// An NGUI button: a collider, a sprite, and a MenuButton sending `method` to `target`.
	public static MenuButton Wire(GameObject g, GameObject target, string method)
	{
		MenuButton b = g.GetComponent<MenuButton>() ?? g.AddComponent<MenuButton>();
		if (g.GetComponent<Collider>() == null) g.AddComponent<BoxCollider>().size = new Vector3(120, 50, 1);
		UISprite s = g.GetComponent<UISprite>() ?? g.AddComponent<UISprite>();
		if (b.m_Widgets.Count == 0)
		{
			MenuButton.WidgetDelegate w = new MenuButton.WidgetDelegate { m_Target = s, m_Sprite = s, m_PressedColor = new Color(0.7f, 0.7f, 0.7f),
				m_DisabledColor = new Color(0.5f, 0.5f, 0.5f, 0.5f), m_PressedScale = new Vector2(0.9f, 0.9f) };
			Fill(w, g, 9);
			b.m_Widgets.Add(w);
		}
		if (method == null) return b;
		b.m_Actions.Add(new MenuButton.ActionDelegate { m_Target = target, m_Method = method });
		string id;
		if (s_Captions.TryGetValue(method.Substring(method.IndexOf('_') + 1), out id))
			Add<LabelLocalizated>(Child<UILabel>(g.transform, "Label").gameObject, l => l.m_ID_Localization = id);
		return b;
	}

	public static MenuButton Btn(Component target, string method, GameObject parent = null)
	{
		return Wire(Go("Btn_" + method, (parent ?? target.gameObject).transform), target.gameObject, method);
	}

	public static UILabel Caption(MenuButton b)
	{
		return b.GetComponentsInChildren<UILabel>(true)[0];
	}

	// A button for each handler (Click_*, OnClick_*, onClick_*) that no button sends yet.
	static void Buttons(Component w)
	{
		List<string> wired = new List<string>();
		foreach (MenuButton b in w.GetComponentsInChildren<MenuButton>(true))
			foreach (MenuButton.ActionDelegate a in b.m_Actions) wired.Add(a.m_Method);
		foreach (MethodInfo m in w.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			if (m.GetParameters().Length == 0 && !wired.Contains(m.Name) && (m.Name.StartsWith("Click_") || m.Name.StartsWith("OnClick_") || m.Name.StartsWith("onClick_")))
				Btn(w, m.Name);
	}

	// The window prefab registered under Resources "Windows/<id>".
	public static T Win<T>(WindowID.ID id, Action<T> set = null) where T : AnimWindow
	{
		GameObject g = Go(id.ToString(), null, 0, UI_Y, 0);
		Animation an = g.AddComponent<Animation>();
		Clip(an, "CommunWindowIN", 0.3f);
		Clip(an, "CommunWindowOUT", 0.3f);
		T w = g.AddComponent<T>();
		w.m_WindowID_ID = id;
		// the HUD and the main menu time their parts' animations themselves
		bool own = !(w is SpecialAnimWindow);
		w.m_AnimIn = own ? AnimWindow.ANIM_IN.CommunWindowIN : AnimWindow.ANIM_IN.None;
		w.m_AnimOut = own ? AnimWindow.ANIM_OUT.CommunWindowOUT : AnimWindow.ANIM_OUT.None;
		if (set != null) set(w);
		Buttons(w);
		Fill(w, g, 0);
		Little(w);
		Resources.Register("Windows/" + id, g);
		return w;
	}

	// A little device's layout: smaller texts and sprites, bigger buttons, the anchor moved.
	static void Little(AnimWindow w)
	{
		foreach (FieldInfo f in w.GetType().GetFields())
		{
			if (f.GetValue(w) is UILabel l) w.m_ListLabelToChange.Add(new AnimWindow.LabelToChange { m_Label = l, m_SizeLittleDevice = 12 });
			if (f.GetValue(w) is UISprite s) w.m_ListSpriteToChange.Add(new AnimWindow.SpriteToChange { m_Sprite = s, m_Width = 60, m_Height = 60 });
		}
		foreach (MenuButton b in w.GetComponentsInChildren<MenuButton>(true))
			w.m_ListTransformToChange.Add(new AnimWindow.TransformToChange { m_GO = b.transform, m_SizeLittleDevice = new Vector3(1.25f, 1.25f, 1) });
		w.m_ListAnchorToChange.Add(new AnimWindow.AnchorToChange { m_Anchor = Child<UIAnchor>(w.transform, "Anchor"), m_SizeLittleDevice = new Vector2(0, -20) });
	}

	// The parts of the HUD or the main menu, each with its own in and out clips.
	public static GameObject[] Parts(SpecialAnimWindow w, params string[] names)
	{
		int n = names.Length;
		GameObject[] p = new GameObject[n];
		w.m_AnimsGO = new Transform[n];
		w.m_Anims = new Animation[n];
		w.m_AnimsIn = new AnimationClip[n];
		w.m_AnimsOut = new AnimationClip[n];
		for (int i = 0; i < n; i++)
		{
			p[i] = Go(names[i], w.transform);
			w.m_AnimsGO[i] = p[i].transform;
			w.m_Anims[i] = p[i].AddComponent<Animation>();
			w.m_AnimsIn[i] = Clip(w.m_Anims[i], names[i] + "IN", 0.5f);
			w.m_AnimsOut[i] = Clip(w.m_Anims[i], names[i] + "OUT", 0.5f);
		}
		return p;
	}
}
