using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Opens windows from their prefabs (Resources/Windows/<id>) under this object, keeps them in a
/// stack (popups above windows, later pushes above earlier ones) and sends the back key to the top one.
/// A window id is open at most once per display: pushing an open one brings it to the front.
/// </summary>
public class WindowsManager : Singleton<WindowsManager>
{
	[System.Serializable]
	public class DisplayInfo
	{
		public Camera	m_Camera;
	}

	private class OpenWindow
	{
		public uint			m_Handle;
		public WindowID.ID	m_ID;
		public Window		m_Window;
		public bool			m_Popup;
	}

	public List<DisplayInfo>	m_Displays	= new List<DisplayInfo>();

	private List<OpenWindow>	m_Stack		= new List<OpenWindow>();
	private uint				m_NextHandle	= 1;

	public override void Awake()
	{
		m_DontDestroyOnLoad = true;
		base.Awake();
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) && m_Stack.Count > 0)
		{
			m_Stack[m_Stack.Count - 1].m_Window.OnBackButton();
		}
	}

	// The second argument is not used: the callers always pass false.
	public DisplayInfo GetDisplayInfoByIndex(int _index, bool _unused)
	{
		return _index >= 0 && _index < m_Displays.Count ? m_Displays[_index] : null;
	}

	public uint PushWindow(WindowID.ID _id, int _group, object _data, string _layerName, int _displayIndex)
	{
		OpenWindow _open = Find(_id, _displayIndex);
		if(_open != null)
		{
			PushToFront(_id, _displayIndex);
			return _open.m_Handle;
		}

		GameObject _go = Instantiate(Resources.Load("Windows/" + _id.ToString())) as GameObject;
		_go.transform.parent = transform;
		_go.layer = LayerMask.NameToLayer(_layerName);

		_open = new OpenWindow();
		_open.m_Handle = m_NextHandle++;
		_open.m_ID = _id;
		_open.m_Window = _go.GetComponent<Window>();
		_open.m_Popup = _layerName == "Popups";
		_open.m_Window.SetPlacement(_group, _displayIndex);
		AnimWindow _animWindow = _open.m_Window as AnimWindow;
		if(_animWindow != null)
		{
			_animWindow.m_WindowID_ID = _id;
		}
		Insert(_open);
		return _open.m_Handle;
	}

	public Window GetWindow(uint _handle, int _displayIndex)
	{
		OpenWindow _open = m_Stack.Find(_w => _w.m_Handle == _handle && _w.m_Window.GetDisplayIndex() == _displayIndex);
		return _open != null ? _open.m_Window : null;
	}

	public Window GetWindow(WindowID.ID _id, int _displayIndex)
	{
		OpenWindow _open = Find(_id, _displayIndex);
		return _open != null ? _open.m_Window : null;
	}

	public void RemoveWindow(WindowID.ID _id)
	{
		OpenWindow _open = m_Stack.FindLast(_w => _w.m_ID == _id);
		if(_open != null)
		{
			m_Stack.Remove(_open);
			Destroy(_open.m_Window.gameObject);
		}
	}

	public void PushToFront(WindowID.ID _id, int _displayIndex)
	{
		OpenWindow _open = Find(_id, _displayIndex);
		if(_open != null)
		{
			m_Stack.Remove(_open);
			Insert(_open);
		}
	}

	private OpenWindow Find(WindowID.ID _id, int _displayIndex)
	{
		return m_Stack.FindLast(_w => _w.m_ID == _id && _w.m_Window.GetDisplayIndex() == _displayIndex);
	}

	// A popup goes on top; a window goes above the other windows but under the popups.
	private void Insert(OpenWindow _open)
	{
		int _index = _open.m_Popup ? -1 : m_Stack.FindIndex(_w => _w.m_Popup);
		m_Stack.Insert(_index < 0 ? m_Stack.Count : _index, _open);
	}
}
