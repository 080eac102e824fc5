using System.Collections.Generic;

public class ItemsManager : Singleton<ItemsManager>
{
	// The values index SaveGameInfo.m_FurnitureInfo, so the order is the save's: Weight must stay 13.
	public enum TYPE
	{
		none = 0,
		Bath,
		Pool,
		BathroomSink,
		Bed,
		Bike,
		BookShelf,
		DeskTV,
		DiningTable,
		Elastic,
		Expresso,
		Fridge,
		Outfit,
		Weight,
		Oven,
		PatioChair_1,
		PatioChair_2,
		Shower,
		SinkCounter,
		Sofa_1,
		Sofa_2,
		Stereo,
		Flower,
		Garden,
		Car,
		Reward,
		Destination,
	}

	// every FurnitureBehavior adds itself here in its Awake
	public List<FurnitureBehavior>	oItemList = new List<FurnitureBehavior>();

	public FurnitureBehavior	GetFurniture(TYPE _type)
	{
		foreach(FurnitureBehavior m_Furniture in oItemList)
		{
			if(m_Furniture != null && m_Furniture._ItemType == _type)
				return m_Furniture;
		}
		return null;
	}
}
