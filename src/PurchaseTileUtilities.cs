/*
 * Counter-scales the corner and bar pieces of a stretched tile so they keep the proportions of the
 * shorter of the tile's x and z axes. Awake records each piece's starting scale and derives
 * m_Ratio from the tile's own scale. Start then assigns that ratio as the local scale of the
 * corners and of one set of bars.
 */
using UnityEngine;

public class PurchaseTileUtilities : MonoBehaviour
{
	public GameObject[] m_DrvCorners;
	public GameObject[] m_UpDnBars;
	public GameObject[] m_SideBars;
	
	int  		m_Count;
	Vector3[]	m_CornerScales;
	Vector3[] 	m_UpDnScales;
	Vector3[] 	m_SideScales;
	Vector3 	m_MainScale;
	Vector3 	m_Ratio;
	Vector3 	m_Offset;
	
	void Awake()
	{
		m_CornerScales = new Vector3[m_DrvCorners.Length];
		m_Count = 0;
		
		foreach(GameObject item in m_DrvCorners)
		{
			m_CornerScales[m_Count] = item.transform.localScale;
			m_Count++;
		}
		m_UpDnScales = new Vector3[m_UpDnBars.Length];
		m_Count = 0;
		foreach(GameObject item in m_UpDnBars)
		{
			m_UpDnScales[m_Count] = item.transform.localScale;
			m_Count++;
		}
		m_SideScales = new Vector3[m_SideBars.Length];
		m_Count = 0;
		foreach(GameObject item in m_SideBars)
		{
			m_SideScales[m_Count] = item.transform.localScale;
			m_Count++;
		}
		
		m_MainScale = transform.localScale;
		// Example: a tile scale of (2, 1, 4) gives a ratio of (1, 1, 0.5), so a child's world z
		// becomes 4 × 0.5 = 2, matching x. In that case the up-down bars receive the ratio.
		if(m_MainScale.z > m_MainScale.x)
		{
			m_Ratio.x = 1;
			m_Ratio.y = 1;
			m_Ratio.z = m_MainScale.x / m_MainScale.z;
		}
		else
		{
			m_Ratio.x = m_MainScale.z / m_MainScale.x;
			m_Ratio.y = 1;
			m_Ratio.z = 1;
		}
			
	}
	
	
	void Start ()
	{
		
		foreach(GameObject item in m_DrvCorners)
		{
			item.transform.localScale = m_Ratio;
		}
		
		if(m_MainScale.z > m_MainScale.x)
		{
			foreach(GameObject item in m_UpDnBars)
			{
				item.transform.localScale = m_Ratio;
			}
		}
		else
		{
			foreach(GameObject item in m_SideBars)
			{
				item.transform.localScale = m_Ratio;
			}
		}
	}
}
