using System.Collections.Generic;

public class CharacterManager : Singleton<CharacterManager>
{
	// the characters in play: 0 and 1 from their Start, friends from game start to game end
	public List<CharacterBehavior>	oCharList = new List<CharacterBehavior>();

	// one kiss per phase: allowed again at each game start and each day cycle
	public bool		bCanKiss = true;

	void Start()
	{
		Singleton<GameplayManager>.Instance.m_CallbackGameStarted	+= AllowKiss;
		Singleton<GameplayManager>.Instance.m_CallbackDayCycle		+= AllowKiss;
	}

	void AllowKiss()
	{
		bCanKiss = true;
	}

	public CharacterBehavior	GetCharacter(int _index)
	{
		foreach(CharacterBehavior m_Character in oCharList)
		{
			if(m_Character.mCharacterIndex == _index)
				return m_Character;
		}
		return null;
	}
}
