// Stand-in for NGUI's UIPanel: holds its depth; nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	protected int mDepth = 0;

	public int depth { get { return mDepth; } set { mDepth = value; } }
}
