public class UpgradeManager
{
	// What a furniture upgrade gives (BaseFurniture.m_TypeUpgrade).
	public enum TYPE
	{
		BONUS_TIME = 0,
		BONUS_COINS
	}
}
