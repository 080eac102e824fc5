/*
 * Maps each COLORS value to a Color set in the inspector. The last instance to run Awake is
 * exposed as the static Instance, which is cleared on destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorManager : MonoBehaviour 
{
    public enum COLORS
    {
        Pink, Green, White, Peach, Yellow,
        Light_Gray, Blue, Black, Dark_Gray, Royal_Blue,
        Forest_Green, Brown, Orange, Red, Lilac,
        Soft_Pink, Light_Peach, Lighter_Peach, Light_Brown, Cyan
    }

    [System.Serializable]
    public class ColorData
    {
        public COLORS m_ColorID;
        public Color m_Color; 
    }

    public List<ColorData> m_ColorDatas ;
    
	public static string[] GetArray()
	{
		// Sized from Cyan, the last member, so it relies on the enum counting up from 0. With 20
		// members it holds 20 names, each at the index of its value.
		string[] ret = new string[ (int) COLORS.Cyan+1 ] ;
		for( int i = 0 ; i <= (int) COLORS.Cyan; ++i )
		{
			ret[i] = ((COLORS)i).ToString() ;
		}
		return ret ;
	}

    private static ColorManager m_Instance ;
    public static ColorManager Instance
    {
        get { return m_Instance; }
    }
    
    void Awake()
    {
        m_Instance = this;
    }

    void OnDestroy()
    {
        m_Instance = null ;
    }

    public Color GetColor(COLORS _id)
    {
        // The first matching entry wins, and an id with no entry gives magenta.
        foreach (ColorData data in m_ColorDatas)
        {
            if (data.m_ColorID == _id)
            {
                return data.m_Color;
            }
        }
        return Color.magenta ;
    }

}
