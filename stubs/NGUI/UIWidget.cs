// Stand-in for NGUI's UIWidget (base of labels and sprites): it only holds the values the game sets; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	protected Color	mColor	= Color.white;
	protected int	mWidth	= 100;
	protected int	mHeight	= 100;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public int width { get { return mWidth; } set { mWidth = value; } }

	public int height { get { return mHeight; } set { mHeight = value; } }

	// The nearest UIPanel on this object or above it, as in NGUI.
	public UIPanel panel
	{
		get
		{
			for(Transform _t = transform; _t != null; _t = _t.parent)
			{
				UIPanel _panel = _t.GetComponent<UIPanel>();
				if(_panel != null) return _panel;
			}
			return null;
		}
	}
}
