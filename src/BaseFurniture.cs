/*
 * Keeps a furniture piece's list of color entries that can be bought. Their Owned and Equipped
 * flags are not stored on the entry; they are read and written straight into ProgressionManager's
 * save data, indexed by furniture type and color. Start first stamps each entry with the owner's
 * item type, before anything reads a flag, and then grants the first color when none is owned.
 * EquipOnlyOne marks the matching color as equipped and clears every other entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseFurniture : MonoBehaviour 
{
    [HideInInspector]
    public Color m_CurrentColor ;

    protected ItemsManager.TYPE m_TypeItem;

	[HideInInspector]
	public List<ShopData> m_ShopData ;

    public UpgradeManager.TYPE m_TypeUpgrade;
    public int m_CostUpgrade = 750;

	[System.Serializable]
	public class ShopData
	{
		public bool Equipped
		{
			get
			{
				// Indexes by m_TypeItem, so it only reaches the right save slot after Start has
				// copied the owner's type into the entry.
				return Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)m_TypeItem].m_ColorInfos[(int)m_ColorID].m_Equipped;
			}
			set
			{
				Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)m_TypeItem].m_ColorInfos[(int)m_ColorID].m_Equipped = value;
			}
		}

		public bool Owned
		{
			get
			{
				return Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)m_TypeItem].m_ColorInfos[(int)m_ColorID].m_Owned;
			}
			set
			{
				Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)m_TypeItem].m_ColorInfos[(int)m_ColorID].m_Owned = value;
			}
		}

	    public ColorManager.COLORS m_ColorID ;
		public int m_Cost ;
		
		[HideInInspector]
		public ItemsManager.TYPE m_TypeItem ;
		
	}
    
	// Use this for initialization
	protected virtual void Start () 
	{
		foreach( ShopData v_ShopData in m_ShopData )
		{
			v_ShopData.m_TypeItem = m_TypeItem;
		}
		
		CheckUnlockColor();
	}

	//equip once
    public void EquipOnlyOne(ColorManager.COLORS _id)
    {
		foreach( ShopData v_ShopData in m_ShopData )
		{
			if( v_ShopData.m_ColorID == _id )
			{
				v_ShopData.Equipped = true ;
			}
			else
			{
				v_ShopData.Equipped = false ;
			}
		}
        
    }

	//unlock first color if none owned
	public void CheckUnlockColor()
	{
		bool a_AnyOwned = false ;
		foreach(ShopData v_ShopData in m_ShopData)
		{
			if( v_ShopData.Owned )
			{
				a_AnyOwned = true ;
			}
		}
		
		if( !a_AnyOwned )
		{
			if( Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)m_TypeItem].m_Unlock )
			{
				// Grants the color only when the save marks this furniture as unlocked. This needs
				// m_ShopData to hold at least one entry.
				m_ShopData[0].Owned = true ;
				m_ShopData[0].Equipped = true ;
			}
			
			Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)m_TypeItem].m_Color = ColorManager.Instance.GetColor(m_ShopData[0].m_ColorID);
		}
	}
}
