/*
 * Assigns each free character in play an activity from a fixed table, then drives its steps until
 * the coins are paid. Each frame, Update calls RestartCharacterLoop, which sends every character
 * through LaunchActivity. It then counts down the character's current Anim step and calls EndTask
 * when the time runs out. LaunchActivity sends the character to unbox a boxed piece first.
 * Otherwise it picks a random table entry, copies it and starts its first step. Walk, Tap and
 * Reward steps are not timed and advance only when something outside this class calls EndTask.
 * StopTask abandons an activity without paying.
 */
using UnityEngine;
using System.Collections.Generic;
using ANIM = CharacterBehavior.ANIMATION;
using OUTFIT = CharacterBehavior.CLOTHES_SPECIAL;
using PIECE = ItemsManager.TYPE;
using SFX = FabricManagerID.SoundEvent;

/// <summary>
/// Gives the characters in play their activities: walk to a piece, one or more animation steps
/// (timed, held while paused), optional tap steps, then a reward bubble that pays the coins.
/// </summary>
public class ActivityManager : Singleton<ActivityManager>
{
	/// <summary>
	/// LaunchActivity compares this with the character's LastActivity so the same kind of activity
	/// is not picked twice in a row while another is available.
	/// </summary>
	public enum TYPE
	{
		none,
		Dance,
		Bath,
		Swim,
		BrushTeeth,
		MakeUp,
		Nap,
		Bike,
		ReadBook,
		WatchTV,
		Eat,
		Elastic,
		Espresso,
		Fridge,
		ChangeClothes,
		Training,
		Cook,
		Tan,
		Drink,
		Shower,
		WashDishes,
		Couch,
		Read,
		Watering,
		Gardening,
		WashCar,
	}

	public enum ACTION
	{
		Walk,		// reach the piece _Item (the character's trigger ends it)
		Anim,		// play an animation for _Time seconds
		Tap,		// wait for a tap on the bubble
		Reward,		// wait for a tap on the coin bubble, then pay
	}

	// the props in CharacterBehavior.m_AllItemInHand
	public enum ITEMS
	{
		Dumbell_Right,
		Dumbell_Left,
		Book,
		Cup,
		ToothBrush,
		Remote,
		WateringCan,
		Sponge,
	}

	/// <summary>
	/// _Item is read only on Walk steps; the Anim fields (_Anim, _FurnitureAnim, _Sound, _Items,
	/// _Outfit, _Time) are read only on Anim steps.
	/// </summary>
	[System.Serializable]
	public class ActionStep
	{
		public ACTION		_Action;
		public PIECE		_Item;
		public ANIM			_Anim;
		public string		_FurnitureAnim = "";
		public SFX			_Sound = SFX.NONE;
		public ITEMS[]		_Items = new ITEMS[0];
		public OUTFIT		_Outfit = OUTFIT.None;
		public float		_Time;
	}

	[System.Serializable]
	public class Activity
	{
		public TYPE				m_ActivityType;
		public ActionStep[]		m_Action;
		/// <summary>
		/// Index into m_Action of the running step; EndTask advances it and pays only when it
		/// reaches the last entry.
		/// </summary>
		public int				m_ActionIndex;
		public int				m_Reward;

		[HideInInspector]	public	CharacterBehavior	m_Character;
		[HideInInspector]	public	FurnitureBehavior	m_Furniture;
		/// <summary>
		/// Seconds left on the current Anim step, counted down by Update.
		/// </summary>
		[HideInInspector]	public	float				m_Timer;
		/// <summary>
		/// Set by any Anim step that changes the outfit and never cleared during the activity, so
		/// the outfit is reset once at the end or on StopTask.
		/// </summary>
		[HideInInspector]	public	bool				m_Dressed;

		// the steps are shared, the progress is not
		public Activity	Copy()
		{
			// Because m_Action is the same array in every copy, editing a step through a running
			// activity would change the table entry and all later copies of it.
			return (Activity)MemberwiseClone();
		}
	}

	static ActionStep	Step(ACTION _action)
	{
		return new ActionStep { _Action = _action };
	}

	/// <summary>
	/// When no items are passed, params gives an empty array, so the item loops in StartStep and
	/// StopStep do nothing.
	/// </summary>
	static ActionStep	Anim(ANIM _anim, float _time, string _furnitureAnim = "", SFX _sound = SFX.NONE, OUTFIT _outfit = OUTFIT.None, params ITEMS[] _items)
	{
		return new ActionStep { _Action = ACTION.Anim, _Anim = _anim, _Time = _time, _FurnitureAnim = _furnitureAnim, _Sound = _sound, _Outfit = _outfit, _Items = _items };
	}

	// walk to the piece, the given steps, then the reward
	static Activity		Act(TYPE _type, int _reward, PIECE _piece, params ActionStep[] _steps)
	{
		List<ActionStep>	m_Steps = new List<ActionStep>();
		// Step 0 is always the Walk, which is why LaunchActivity and IsUsed take the activity's
		// piece from m_Action[0]._Item.
		m_Steps.Add(new ActionStep { _Action = ACTION.Walk, _Item = _piece });
		m_Steps.AddRange(_steps);
		m_Steps.Add(Step(ACTION.Reward));
		// For example, WatchTV becomes Walk, Anim, Tap, Anim, Reward: five steps, indexes 0 to 4.
		return new Activity { m_ActivityType = _type, m_Reward = _reward, m_Action = m_Steps.ToArray() };
	}

	/// <summary>
	/// Templates only; they are copied before use. BrushTeeth and MakeUp share BathroomSink, but
	/// IsUsed lets only one character use that piece at a time.
	/// </summary>
	List<Activity>	m_Activities = new List<Activity>
	{
		Act(TYPE.Bath,			10,	PIECE.Bath,			Anim(ANIM.Bath, 5, "bInUse", SFX.io_pl_bath, OUTFIT.Swimming)),
		Act(TYPE.Swim,			12,	PIECE.Pool,			Anim(ANIM.Pool, 6, "", SFX.NONE, OUTFIT.Swimming)),
		Act(TYPE.BrushTeeth,	5,	PIECE.BathroomSink,	Anim(ANIM.Brush, 3, "bInUse", SFX.io_pl_sink, OUTFIT.None, ITEMS.ToothBrush)),
		Act(TYPE.MakeUp,		6,	PIECE.BathroomSink,	Anim(ANIM.MakeUp, 4)),
		Act(TYPE.Nap,			10,	PIECE.Bed,			Anim(ANIM.Nap, 6, "", SFX.NONE, OUTFIT.Sleeping)),
		Act(TYPE.Bike,			10,	PIECE.Bike,			Anim(ANIM.Elliptic, 5, "bInUse", SFX.io_pl_bike, OUTFIT.Training)),
		Act(TYPE.ReadBook,		6,	PIECE.BookShelf,	Anim(ANIM.CouchRead, 4, "", SFX.NONE, OUTFIT.None, ITEMS.Book)),
		Act(TYPE.WatchTV,		10,	PIECE.DeskTV,		Anim(ANIM.ChangeChannel, 2, "bInUse", SFX.io_pl_tv, OUTFIT.None, ITEMS.Remote), Step(ACTION.Tap), Anim(ANIM.Couch, 4, "bInUse", SFX.io_pl_tv)),
		Act(TYPE.Eat,			8,	PIECE.DiningTable,	Anim(ANIM.Table, 4)),
		Act(TYPE.Elastic,		8,	PIECE.Elastic,		Anim(ANIM.Elastic, 4, "bInUse", SFX.NONE, OUTFIT.Training)),
		Act(TYPE.Espresso,		5,	PIECE.Expresso,		Anim(ANIM.Espresso, 3, "bInUse", SFX.io_pl_espresso, OUTFIT.None, ITEMS.Cup)),
		Act(TYPE.Fridge,		5,	PIECE.Fridge,		Anim(ANIM.Fridge, 3, "bInUse", SFX.io_pl_fridge)),
		Act(TYPE.ChangeClothes,	8,	PIECE.Outfit,		Anim(ANIM.ClothingChange, 3, "bInUse", SFX.NONE, OUTFIT.RandomSuit)),
		Act(TYPE.Training,		12,	PIECE.Weight,		Anim(ANIM.Training, 3, "", SFX.NONE, OUTFIT.Training, ITEMS.Dumbell_Right, ITEMS.Dumbell_Left),
															Anim(ANIM.Training_2, 3, "", SFX.NONE, OUTFIT.Training, ITEMS.Dumbell_Right, ITEMS.Dumbell_Left),
															Anim(ANIM.Training_3, 3, "", SFX.NONE, OUTFIT.Training, ITEMS.Dumbell_Right)),
		Act(TYPE.Cook,			8,	PIECE.Oven,			Anim(ANIM.GenericCrouch, 4, "bInUse", SFX.io_pl_oven)),
		Act(TYPE.Tan,			10,	PIECE.PatioChair_1,	Anim(ANIM.Tan_1, 4, "", SFX.NONE, OUTFIT.Swimming), Step(ACTION.Tap), Anim(ANIM.Tan_2, 4, "", SFX.NONE, OUTFIT.Swimming)),
		Act(TYPE.Drink,			6,	PIECE.PatioChair_2,	Anim(ANIM.Table, 4, "", SFX.NONE, OUTFIT.None, ITEMS.Cup)),
		Act(TYPE.Shower,		8,	PIECE.Shower,		Anim(ANIM.Shower, 4, "bInUse", SFX.io_pl_shower, OUTFIT.Swimming)),
		Act(TYPE.WashDishes,	6,	PIECE.SinkCounter,	Anim(ANIM.WashDishes, 4, "bInUse", SFX.io_pl_sink, OUTFIT.None, ITEMS.Sponge)),
		Act(TYPE.Couch,			6,	PIECE.Sofa_1,		Anim(ANIM.Couch, 5)),
		Act(TYPE.Read,			6,	PIECE.Sofa_2,		Anim(ANIM.CouchRead, 5, "", SFX.NONE, OUTFIT.None, ITEMS.Book)),
		Act(TYPE.Dance,			10,	PIECE.Stereo,		Step(ACTION.Tap), Anim(ANIM.Dance01, 3, "bInUse", SFX.io_pl_stereo), Anim(ANIM.Dance02, 3, "bInUse", SFX.io_pl_stereo)),
		Act(TYPE.Watering,		5,	PIECE.Flower,		Anim(ANIM.Watering, 3, "", SFX.NONE, OUTFIT.None, ITEMS.WateringCan)),
		Act(TYPE.Gardening,		6,	PIECE.Garden,		Anim(ANIM.GenericCrouch, 4)),
		Act(TYPE.WashCar,		10,	PIECE.Car,			Anim(ANIM.WashCar_1, 3, "", SFX.NONE, OUTFIT.None, ITEMS.Sponge), Anim(ANIM.WashCar_2, 3, "", SFX.NONE, OUTFIT.None, ITEMS.Sponge)),
	};

	// what an upgraded piece gives (BaseFurniture.m_TypeUpgrade): more coins, or shorter animation steps
	public int		m_UpgradeCoinsFactor	= 2;
	/// <summary>
	/// With BONUS_TIME, Bath's 5 second step lasts 5 × 0.5 = 2.5 seconds.
	/// </summary>
	public float	m_UpgradeTimeFactor		= 0.5f;

	void Update()
	{
		// nothing between a phase's end and the next one's start (Timer reaches 1 at the end)
		if(Singleton<GameplayManager>.Instance.IsGamePaused == true || Singleton<GameplayManager>.Instance.IsGameStart == false || TimeManager.Instance.Timer >= 1)
			return;

		// characters freed (box opened, phase changed) get their next activity
		RestartCharacterLoop();

		// Iterates over a snapshot, so the loop survives changes to oCharList made during EndTask.
		foreach(CharacterBehavior m_Character in Singleton<CharacterManager>.Instance.oCharList.ToArray())
		{
			Activity	m_Activity = m_Character.CurrentActivity;

			// The && order means the timer is only decremented during Anim steps. At 60 frames per
			// second, a 2.5 second step ends after about 150 frames.
			if(m_Activity != null && m_Activity.m_Action[m_Activity.m_ActionIndex]._Action == ACTION.Anim && (m_Activity.m_Timer -= Time.deltaTime) <= 0)
				EndTask(m_Activity);
		}
	}

	public void	RestartCharacterLoop()
	{
		foreach(CharacterBehavior m_Character in Singleton<CharacterManager>.Instance.oCharList.ToArray())
			LaunchActivity(m_Character);
	}

	public void	LaunchActivity(CharacterBehavior _character)
	{
		// only during play (the bubbles live on the HUD) and only for a free character
		if(Singleton<GameplayManager>.Instance.IsGameStart == false || HUDWindow.Instance == null || _character.bIsInActivity == true || _character.CurrentActivity != null)
			return;

		// a boxed piece is opened first
		foreach(FurnitureBehavior m_Furniture in Singleton<ItemsManager>.Instance.oItemList)
		{
			// Only the first boxed piece without an unboxing assignment is handled per call; the
			// character then gets no other activity this time.
			if(m_Furniture.IsInBox == true && m_Furniture.m_UnboxAssign == false)
			{
				_character.StartUnBoxActivity(m_Furniture);
				return;
			}
		}

		// an activity on an unlocked piece nobody uses, another one than the last if possible
		List<Activity>	m_Choices	= new List<Activity>();
		// Activities of the character's last type are kept apart and used only when nothing else
		// qualifies.
		List<Activity>	m_Same		= new List<Activity>();

		foreach(Activity m_Activity in m_Activities)
		{
			FurnitureBehavior	m_Furniture = Singleton<ItemsManager>.Instance.GetFurniture(m_Activity.m_Action[0]._Item);

			// A null result means the piece is not in ItemsManager's list; such activities and
			// locked, boxed or occupied pieces are skipped.
			if(m_Furniture != null && m_Furniture.IsActive == true && m_Furniture.IsInBox == false && IsUsed(m_Furniture) == false)
				(m_Activity.m_ActivityType == _character.LastActivity ? m_Same : m_Choices).Add(m_Activity);
		}

		if(m_Choices.Count == 0)
			m_Choices = m_Same;

		// The character stays idle; the next Update's RestartCharacterLoop tries again.
		if(m_Choices.Count == 0)
			return;

		// The integer Random.Range excludes its maximum, so every index from 0 to Count−1 can be
		// drawn.
		Activity	m_New	= m_Choices[Random.Range(0, m_Choices.Count)].Copy();
		m_New.m_ActionIndex	= 0;
		m_New.m_Character	= _character;
		m_New.m_Furniture	= Singleton<ItemsManager>.Instance.GetFurniture(m_New.m_Action[0]._Item);

		StartStep(m_New);
	}

	bool	IsUsed(FurnitureBehavior _furniture)
	{
		foreach(CharacterBehavior m_Character in Singleton<CharacterManager>.Instance.oCharList)
		{
			// The character being launched has no CurrentActivity yet, so it never counts as using
			// a piece itself.
			if(m_Character.CurrentActivity != null && m_Character.CurrentActivity.m_Furniture == _furniture)
				return true;
		}
		return false;
	}

	// ends the current step and starts the next; after the last one pays the reward, ends the
	// activity and launches the next. Returns the coins paid.
	public int	EndTask(Activity _activity)
	{
		CharacterBehavior	m_Character = _activity.m_Character;

		// Passing true also hides the need bubble of a finished Walk, Tap or Reward step.
		StopStep(_activity, true);

		// In the five-step WatchTV example, indexes 0 to 3 just advance; reaching this with index
		// 4 (Reward) pays.
		if(_activity.m_ActionIndex < _activity.m_Action.Length - 1)
		{
			_activity.m_ActionIndex++;
			StartStep(_activity);
			return 0;
		}

		// Bath pays 10 coins, or 10 × 2 = 20 on a piece upgraded with BONUS_COINS.
		int	mCoins = _activity.m_Reward * (_activity.m_Furniture.IsUpgrade && _activity.m_Furniture.m_TypeUpgrade == UpgradeManager.TYPE.BONUS_COINS ? m_UpgradeCoinsFactor : 1);

		Singleton<ProgressionManager>.Instance.Coins			+= mCoins;
		Singleton<GameplayManager>.Instance.m_CoinsCollected	+= mCoins;
		Singleton<GameplayManager>.Instance.m_ActivitiesComplete++;

		if(_activity.m_Dressed == true)
			m_Character.UpdateCharacterVisual();

		m_Character.EndActivity(true);

		// Has an effect only if EndActivity left bIsInActivity false and CurrentActivity null;
		// otherwise the next Update retries.
		LaunchActivity(m_Character);

		return mCoins;
	}

	// stops what the activity started (the callers remove the bubbles)
	public void	StopTask(Activity _activity)
	{
		// With false the bubble stays up, since the callers remove it themselves.
		StopStep(_activity, false);

		if(_activity.m_Dressed == true)
			_activity.m_Character.UpdateCharacterVisual();

		_activity.m_Character.EndActivity(false);
	}

	void	StartStep(Activity _activity)
	{
		CharacterBehavior	m_Character	= _activity.m_Character;
		FurnitureBehavior	m_Furniture	= _activity.m_Furniture;
		ActionStep			m_Step		= _activity.m_Action[_activity.m_ActionIndex];

		// Called at every step, not only the first, with the same Activity object.
		m_Character.StartActivity(_activity);

		switch(m_Step._Action)
		{
		case ACTION.Walk:
			m_Character.ShowNeed(true, m_Step._Item);
			break;
		case ACTION.Tap:
			m_Character.ShowNeed(true, PIECE.none);
			break;
		case ACTION.Reward:
			m_Character.ShowNeed(true, PIECE.Reward);
			break;
		case ACTION.Anim:
			_activity.m_Timer = m_Step._Time * (m_Furniture.IsUpgrade && m_Furniture.m_TypeUpgrade == UpgradeManager.TYPE.BONUS_TIME ? m_UpgradeTimeFactor : 1f);

			m_Character.PlayAnim(m_Step._Anim);

			// The furniture animation plays only if the step names one and the piece has an
			// animator.
			if(m_Step._FurnitureAnim != "" && m_Furniture.m_FurnitureAnim != null)
				m_Furniture.StartAnim(m_Step._FurnitureAnim);

			if(m_Step._Sound != SFX.NONE)
				m_Furniture.StartSound(m_Step._Sound);

			foreach(ITEMS m_Item in m_Step._Items)
				m_Character.ActiveItem(m_Item, true);

			// The outfit is not undone when the step stops; m_Dressed leads EndTask or StopTask to
			// call UpdateCharacterVisual once at the end.
			if(m_Step._Outfit != OUTFIT.None)
				_activity.m_Dressed = true;

			switch(m_Step._Outfit)
			{
			case OUTFIT.Training:	m_Character.EquipTrainingClothes();	break;
			case OUTFIT.Sleeping:	m_Character.EquipSleepingClothes();	break;
			case OUTFIT.Swimming:	m_Character.EquipSwimmingClothes();	break;
			case OUTFIT.RandomSuit:	m_Character.EquipRandomClothes();	break;
			}
			break;
		}
	}

	void	StopStep(Activity _activity, bool _bubble)
	{
		CharacterBehavior	m_Character	= _activity.m_Character;
		FurnitureBehavior	m_Furniture	= _activity.m_Furniture;
		ActionStep			m_Step		= _activity.m_Action[_activity.m_ActionIndex];

		// Walk, Tap and Reward steps start no animation, sound or props, so only their bubble may
		// need hiding.
		if(m_Step._Action != ACTION.Anim)
		{
			if(_bubble == true)
				m_Character.ShowNeed(false, PIECE.none);
			return;
		}

		m_Character.StopAnim(m_Step._Anim);

		if(m_Step._FurnitureAnim != "" && m_Furniture.m_FurnitureAnim != null)
			m_Furniture.StopAnim(m_Step._FurnitureAnim);

		if(m_Step._Sound != SFX.NONE)
			m_Furniture.StopSound(m_Step._Sound);

		// Props shown by this step are hidden again, so the next step only shows its own list.
		foreach(ITEMS m_Item in m_Step._Items)
			m_Character.ActiveItem(m_Item, false);
	}
}
