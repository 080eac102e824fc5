using UnityEngine;

/// <summary>
/// Per-item settings for the inspector; the empty Start and Update do nothing.
/// </summary>
public class Item : MonoBehaviour {
	public bool m_AvailableAtStart;
	public int m_IncreaseActivityReward;
	
	public ItemsManager.TYPE m_ItemType;
	
	[HideInInspector]
	public bool m_IsInUse;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
