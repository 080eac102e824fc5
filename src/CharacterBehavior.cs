/*
 * Controls one character in the house scene: walking along a waypoint list through a NavMeshAgent,
 * playing activity animations through animator bools, showing need bubbles, running short prompt
 * tasks (kiss, unboxing, safe), and picking outfits from save data. Start subscribes to the game
 * start, game end, day cycle and level-up callbacks. Update freezes or restores the agent on pause
 * and otherwise runs a two-state machine whose moving update feeds m_Path to the agent. Trigger
 * callbacks detect furniture, boxes, safes and the other main character, and hand results to
 * ActivityManager. Characters 0 and 1 load at Start; higher indexes are friends that appear only
 * when a game starts.
 */
using UnityEngine;
using System.Collections.Generic;
using Fabric;

#pragma warning disable 0618 // 'obsolete warning'

/// <summary>
/// One component per character; mCharacterIndex selects its entry in the save game's character
/// list, and most methods read or write that entry directly.
/// </summary>
public class CharacterBehavior : MonoBehaviour
{
	/// <summary>
	/// Both values are cast to int and registered as states in InitStateMachine.
	/// </summary>
	public enum States
	{
		idle,
		moving,
	}
	
	/// <summary>
	/// GetArrayBodyPart and GetArraySpecial build their arrays from 0 up to the last value, so new
	/// values must be added before Shoes or RandomSuit, or those methods must change.
	/// </summary>
	public enum BODY_PART
	{
		Hair,
		Head,
		Top,
		Bottom,
		Shoes,
	}
	
	/// <summary>
	/// In EquipSpecial, Sleep_Swim matches a request for either Sleeping or Swimming.
	/// </summary>
	public enum CLOTHES_SPECIAL
	{
		None,
		Training,
		Sleeping,
		Swimming,
		Sleep_Swim,
		RandomSuit,
	}
	
	/// <summary>
	/// PlayAnim and StopAnim prefix each name with "b" to get the animator bool, so a rename must
	/// match the animator parameter. GetArrayAnimation walks from 0 to GenericCrouch, so that value
	/// must stay last.
	/// </summary>
	public enum ANIMATION
	{
		Dance02,
		Dance01,
		Fridge,
		GenericActing,
		Couch,
		CouchRead,
		Bath,
		Brush,
		Elastic,
		Elliptic,
		Espresso,
		MakeUp,
		Nap,
		Pool,
		Table,
		Toilet,
		Training,
		Success,
		noAnim,
		Training_2,
		Training_3,
		ClothingChange,
		Kiss,
		Shower,
		Watering,
		Tan_1,
		Tan_2,
		WashCar_1,
		WashCar_2,
		ChangeChannel,
		WashDishes,
		GenericCrouch,
	}
		
	/// <summary>
	/// Indexes 0 and 1 are loaded at Start; higher ones are friends activated in GameStarted. Index
	/// 0 starts the kiss check, and PlayAnim treats it differently during a prompt task.
	/// </summary>
	public int mCharacterIndex;

	public Animator m_PlayerAnimator;
	/// <summary>
	/// The order of parts of one type and gender sets their slot number: the save value 2 means the
	/// third matching entry in this list.
	/// </summary>
	public List<BodyPart>	m_AllBodyPart;
	public bool			m_BodyPart_Open;
	public List<ItemInHand>	m_AllItemInHand;
	public bool			m_ItemInHand_Open;

	/// <summary>
	/// One wearable mesh; m_Type and m_Man decide which slot sequence it belongs to, and m_Special
	/// marks outfits used by EquipSpecial.
	/// </summary>
	[System.Serializable]
	public class BodyPart
	{
		public BODY_PART					m_Type;
		public CLOTHES_SPECIAL				m_Special;
		public bool							m_Man;
		public GameObject					m_Obj;
		public bool							m_OpenInInspector;
		/// <summary>
		/// Random outfit picks for friends skip parts with this flag off.
		/// </summary>
		public bool							m_Friends_Random = true;
		public bool							m_Customization = true; // this property tell if the item can be customize by player
	}
	
	[System.Serializable]
	public class ItemInHand
	{
		/// <summary>
		/// Maps an activity item to the held object that ActiveItem shows or hides.
		/// </summary>
		public ActivityManager.ITEMS		m_ItemType;
		public GameObject					m_Obj;
	}
	
	/// <summary>
	/// Layer the character returns to after a game end, a day cycle or a released touch.
	/// </summary>
	static public int	s_PlayerLayer = 12;
	
	/// <summary>
	/// Rotation applied with the start position when a game completes.
	/// </summary>
	Vector3				oStartRotation = new Vector3(0.0f, -90.0f, 0.0f);
	
	float				RotateSpeed = 20.0f;
	
	/// <summary>
	/// Only x changes, in GameStarted; y and z stay 0, so friends walk along x from where they
	/// appear.
	/// </summary>
	Vector3				oWantedStartPosition = new Vector3(50.0f, 0.0f, 0.0f);
	
	[HideInInspector]	public	Transform			_transform;
	[HideInInspector]	public	Rigidbody			_rigidbody;
	[HideInInspector]	public	BoxCollider			_Mycollider;
	[HideInInspector]	public	SplineTrailRenderer	oTrailRenderer;
	[HideInInspector]	public	bool				bIsInActivity;
	[HideInInspector]	public	FurnitureBehavior	m_FurnitureToOpen;

	/// <summary>
	/// Turns every BODY_PART value into its name, in enum order, for example {"Hair", "Head",
	/// "Top", "Bottom", "Shoes"}.
	/// </summary>
	public static	string[]	GetArrayBodyPart()
	{
		string[] tempString = new string[(int)BODY_PART.Shoes + 1];
		
		for(int i = 0; i <= (int)BODY_PART.Shoes ; i++)
		{
			tempString[i] = ((BODY_PART)i).ToString();
		}
		
		return tempString;
	}
	
	public static	string[]	GetArraySpecial()
	{
		string[] tempString = new string[(int)CLOTHES_SPECIAL.RandomSuit + 1];
		
		for(int i = 0; i <= (int)CLOTHES_SPECIAL.RandomSuit ; i++)
		{
			tempString[i] = ((CLOTHES_SPECIAL)i).ToString();
		}
		
		return tempString;
	}
	
	public static	string[]	GetArrayAnimation()
	{
		string[] tempString = new string[(int)ANIMATION.GenericCrouch + 1];
		
		for(int i = 0; i <= (int)ANIMATION.GenericCrouch ; i++)
		{
			tempString[i] = ((ANIMATION)i).ToString();
		}
		
		return tempString;
	}
	
	ActivityManager.Activity	m_CurrentActivity;
	
	/// <summary>
	/// Null when no activity runs; EndActivity sets it back to null.
	/// </summary>
	public	ActivityManager.Activity	CurrentActivity
	{
		get { return m_CurrentActivity; }
	}

	/// <summary>
	/// StateMoving_Update moves along the path only while animator layer 0 is in one of these two
	/// states.
	/// </summary>
	readonly int m_AnimIdle				= Animator.StringToHash("Base.Idle");
	readonly int m_AnimDeplacement		= Animator.StringToHash("Base.Deplacement");
	
	MeshRenderer			oTrailMesh;
	
	float	mMustTweenTimerTODO = 0.5f;
	float	mMustTweenTimerDONE = 0.5f;

	/// <summary>
	/// A prompt task lasts this many seconds before StopPromptTask runs.
	/// </summary>
	float	mPromtTimerTODO = 1.0f;
	
	StateMachine			m_SM;
	List<Vector3>			m_Path;
	NavMeshAgent			m_NavMeshAgent;
	
	public List<Vector3>	Path { get { return m_Path; } }
	public States			CurrentState { get { return (States)m_SM.CurrentState; } }
	
	/// <summary>
	/// False only while the current activity's current action is something other than Walk.
	/// </summary>
	public bool				CanMove
	{
		get
		{
			bool	mReturnValue = true;
			
			if(m_CurrentActivity != null && m_CurrentActivity.m_ActivityType != ActivityManager.TYPE.none && m_CurrentActivity.m_Action[m_CurrentActivity.m_ActionIndex]._Action != ActivityManager.ACTION.Walk)
				mReturnValue = false;
			
			return mReturnValue;
		}
	}
	
	Vector3	m_TargetCoord;
	Vector3	m_LookAt;
	
	float	m_PercentToMove;
	
	int		m_PathTotalCount;
	
	/// <summary>
	/// Mirrors the game pause flag so the freeze and restore steps in Update run once per change.
	/// </summary>
	bool	bIsPause;
	
	Vector3	oStartPosition;
	Vector3	oLastPosition;
	
	float	m_CurrentDirAnimSpeed;
	bool	bLookatCam;
	
	AnimationClip		m_IdleClip;

	AnimatorStateInfo	m_StateInfo;
	
	bool				bHaveMove;
	
	/// <summary>
	/// Agent velocity and destination saved at pause time and restored when play resumes;
	/// GameComplete also points the destination at the start position.
	/// </summary>
	Vector3				oSavedDestination;
	Vector3				oSavedVelocity;
	
	MecanimControl		m_Mecanim;
	
	/// <summary>
	/// While true, Update pulls the character toward oFurnitureAnchorPosition until the tween timer
	/// runs out.
	/// </summary>
	bool				bMustTween_IN;
	bool				bMustTween_OUT;
	
	Vector3				oFurnitureAnchorPosition;
	
	/// <summary>
	/// Set in CheckCollide when the character reaches the activity's furniture; PlayAnim reads its
	/// anchor, angles and position.
	/// </summary>
	FurnitureBehavior	oSnappedFurniture;
	
	ActivityManager.TYPE	m_LastActivity = ActivityManager.TYPE.none;

	public	ActivityManager.TYPE	LastActivity
	{
		get { return m_LastActivity; }
	}
	
	/// <summary>
	/// Set when a path starts; Update clears it and restores the layer once no touch remains.
	/// </summary>
	bool					bHaveMoveInput;
	
	public Transform		mPelvisTr;
	
	NeedBubble				oPlayerBubble;
	NeedBubble				oFurnitureBubble;
	
	/// <summary>
	/// Set when a Reward bubble is shown; TapNeed then spawns the coin effect and clears it.
	/// </summary>
	bool					bCoinReward;
	GameObject				oCoinGO;
	
	Vector3					oColliderCenter = Vector3.zero;
	/// <summary>
	/// True while an animation holds the agent stopped, so resuming from pause stops it again.
	/// </summary>
	bool					bPauseNavMesh = false;
	
	/// <summary>
	/// Prompt tasks are short timed animations that replace the state machine update; bIsInSafeTask
	/// makes the prompt's end relaunch the activity.
	/// </summary>
	bool					bIsInPromptTask;
	bool					bIsInSafeTask;
	float					mPromtTimerDONE;
	ANIMATION				mPromtANIM;
	Vector3					mPromtTarget;

	/// <summary>
	/// Caches components and builds the state machine before any WalkTo or StartPath can use m_SM.
	/// The trail is a separate instance loaded from Resources; its MeshRenderer is kept so
	/// AccurateDestination can recolor it.
	/// </summary>
	void Awake()
	{
		_transform	= transform;
		_rigidbody	= rigidbody;
		
		_Mycollider		= collider as BoxCollider;

		m_NavMeshAgent	= GetComponent<NavMeshAgent>();
		
		InitStateMachine();

		// create trail
		oTrailRenderer	= (Instantiate(Resources.Load("Gameplay/TrailRenderer/TrailRenderer", typeof(GameObject))) as GameObject).GetComponent<SplineTrailRenderer>();
		oTrailMesh = oTrailRenderer.gameObject.GetComponent<MeshRenderer>();

		m_PlayerAnimator.SetFloat("Speed", 0);
		m_PlayerAnimator.SetFloat("Side", 0.5f);
	}
	
	/// <summary>
	/// LoadSetting runs before the callbacks are added, so a character it deactivates still
	/// receives GameStarted and can be turned back on there.
	/// </summary>
	void Start()
	{
		LoadSetting();
		
		Singleton<GameplayManager>.Instance.m_CallbackGameStarted	+= GameStarted;
		Singleton<GameplayManager>.Instance.m_CallbackGameCompleted	+= GameComplete;

		Singleton<GameplayManager>.Instance.m_CallbackDayCycle		+= DayCycle;
		HouseLevelManager.Instance.m_CallbackLevelUP				+= LevelChange;
		
		oStartPosition = _transform.position;
	}
	
	/// <summary>
	/// Only unlocked friends (index above 1) respond: they are activated, added to the character
	/// list and dressed, then the activity loops restart.
	/// </summary>
	public void	GameStarted()
	{
		if((mCharacterIndex > 1) && (Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Unlock == true))
		{
			gameObject.SetActive(true);
			
			Singleton<CharacterManager>.Instance.oCharList.Add(this);
			
			// restart the guys activities
			Singleton<ActivityManager>.Instance.RestartCharacterLoop();
			
			PrepareFriend();
			
			// Friends spread 4 units apart on x: index 2 walks 35 units, index 3 walks 39, index 4
			// walks 43.
			oWantedStartPosition.x	=  35 + ((mCharacterIndex - 2) * 4);
			WalkTo(_transform.position + oWantedStartPosition);
		}
	}

	/// <summary>
	/// Brings the character back to its start state at game end. Unlocked friends are also hidden
	/// and removed from the character list, and any running activity is stopped through
	/// ActivityManager.
	/// </summary>
	public void GameComplete ()
	{
		Singleton<InputManager>.Instance.ForceRelease();
		gameObject.layer = s_PlayerLayer;

		if((mCharacterIndex > 1) && (Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Unlock == true))
		{
			gameObject.SetActive(false);
			Singleton<CharacterManager>.Instance.oCharList.Remove(this);
		}

		// Pointing the agent at its own position cancels the walk; this is skipped while an
		// activity runs or the agent is off.
		if((m_NavMeshAgent.gameObject.activeInHierarchy == true) && (m_NavMeshAgent.enabled == true) && (Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Unlock == true) && (bIsInActivity == false))
			m_NavMeshAgent.destination = _transform.position;
		
		if((m_CurrentActivity != null) && (m_CurrentActivity.m_ActivityType != ActivityManager.TYPE.none))
			Singleton<ActivityManager>.Instance.StopTask(m_CurrentActivity);
		
		if(m_Path != null)
			m_Path.Clear();
		
		oTrailRenderer.Clear();
		// The trail is given its length limit again and redrawn after each clear.
		oTrailRenderer.maxLength		= 3000;
		oTrailRenderer.forceUpdate();
		
		_transform.position				= oStartPosition;
		_transform.localEulerAngles		= oStartRotation;
		oSavedDestination				= oStartPosition;
		
		ShowNeed(false, ItemsManager.TYPE.none);
		
		if(m_FurnitureToOpen != null)
			m_FurnitureToOpen.m_UnboxAssign = false;
		
		m_FurnitureToOpen				= null;
		
		// Clears every activity bool so no animation stays on after the reset; noAnim has no bool
		// here.
		m_PlayerAnimator.SetBool("bDance02", false);
		m_PlayerAnimator.SetBool("bDance01", false);
		m_PlayerAnimator.SetBool("bFridge", false);
		m_PlayerAnimator.SetBool("bGenericActing", false);
		m_PlayerAnimator.SetBool("bCouch", false);
		m_PlayerAnimator.SetBool("bCouchRead", false);
		m_PlayerAnimator.SetBool("bBath", false);
		m_PlayerAnimator.SetBool("bBrush", false);
		m_PlayerAnimator.SetBool("bElastic", false);
		m_PlayerAnimator.SetBool("bElliptic", false);
		m_PlayerAnimator.SetBool("bEspresso", false);
		m_PlayerAnimator.SetBool("bMakeUp", false);
		m_PlayerAnimator.SetBool("bNap", false);
		m_PlayerAnimator.SetBool("bPool", false);
		m_PlayerAnimator.SetBool("bTable", false);
		m_PlayerAnimator.SetBool("bToilet", false);
		m_PlayerAnimator.SetBool("bTraining", false);
		m_PlayerAnimator.SetBool("bSuccess", false);
		m_PlayerAnimator.SetBool("bTraining_2", false);
		m_PlayerAnimator.SetBool("bTraining_3", false);
		m_PlayerAnimator.SetBool("bClothingChange", false);
		m_PlayerAnimator.SetBool("bKiss", false);
		m_PlayerAnimator.SetBool("bShower", false);
		m_PlayerAnimator.SetBool("bWatering", false);
		m_PlayerAnimator.SetBool("bTan_1", false);
		m_PlayerAnimator.SetBool("bTan_2", false);
		m_PlayerAnimator.SetBool("bWashCar_1", false);
		m_PlayerAnimator.SetBool("bWashCar_2", false);
		m_PlayerAnimator.SetBool("bChangeChannel", false);
		m_PlayerAnimator.SetBool("bWashDishes", false);
		m_PlayerAnimator.SetBool("bGenericCrouch", false);
		
		_Mycollider.enabled				= true;
		_Mycollider.center				= Vector3.zero;
		
		bPauseNavMesh					= false;
		bIsInActivity					= false;
		bIsInSafeTask					= false;
		
		// RemoveCoin plays the coin-out sound even if no coin exists; CancelInvoke then drops any
		// delayed RemoveCoin still pending.
		RemoveCoin();
		
		UpdateCharacterVisual();
		CancelInvoke("RemoveCoin");
		
		if((m_NavMeshAgent.gameObject.activeInHierarchy == true) && (m_NavMeshAgent.enabled == true))
			m_NavMeshAgent.Resume();
		
		m_NavMeshAgent.angularSpeed = 360;
		
		// Hides every held item, whatever activity had shown it.
		foreach(ItemInHand m_Items in m_AllItemInHand)
			m_Items.m_Obj.SetActive(false);
	}
	
	/// <summary>
	/// Same reset as GameComplete, but without releasing input, hiding friends or moving the
	/// character back to its start position and rotation.
	/// </summary>
	void DayCycle()
	{
		gameObject.layer = s_PlayerLayer;
		
		if((m_NavMeshAgent.gameObject.activeInHierarchy == true) && (Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Unlock == true) && (bIsInActivity == false))
			m_NavMeshAgent.destination = _transform.position;
		
		if((m_CurrentActivity != null) && (m_CurrentActivity.m_ActivityType != ActivityManager.TYPE.none))
			Singleton<ActivityManager>.Instance.StopTask(m_CurrentActivity);
		
		if(m_Path != null)
			m_Path.Clear();
		
		oTrailRenderer.Clear();
		oTrailRenderer.maxLength		= 3000;
		oTrailRenderer.forceUpdate();
		
		if(m_FurnitureToOpen != null)
			m_FurnitureToOpen.m_UnboxAssign = false;
		
		m_FurnitureToOpen				= null;
		
		m_PlayerAnimator.SetBool("bDance02", false);
		m_PlayerAnimator.SetBool("bDance01", false);
		m_PlayerAnimator.SetBool("bFridge", false);
		m_PlayerAnimator.SetBool("bGenericActing", false);
		m_PlayerAnimator.SetBool("bCouch", false);
		m_PlayerAnimator.SetBool("bCouchRead", false);
		m_PlayerAnimator.SetBool("bBath", false);
		m_PlayerAnimator.SetBool("bBrush", false);
		m_PlayerAnimator.SetBool("bElastic", false);
		m_PlayerAnimator.SetBool("bElliptic", false);
		m_PlayerAnimator.SetBool("bEspresso", false);
		m_PlayerAnimator.SetBool("bMakeUp", false);
		m_PlayerAnimator.SetBool("bNap", false);
		m_PlayerAnimator.SetBool("bPool", false);
		m_PlayerAnimator.SetBool("bTable", false);
		m_PlayerAnimator.SetBool("bToilet", false);
		m_PlayerAnimator.SetBool("bTraining", false);
		m_PlayerAnimator.SetBool("bSuccess", false);
		m_PlayerAnimator.SetBool("bTraining_2", false);
		m_PlayerAnimator.SetBool("bTraining_3", false);
		m_PlayerAnimator.SetBool("bClothingChange", false);
		m_PlayerAnimator.SetBool("bKiss", false);
		m_PlayerAnimator.SetBool("bShower", false);
		m_PlayerAnimator.SetBool("bWatering", false);
		m_PlayerAnimator.SetBool("bTan_1", false);
		m_PlayerAnimator.SetBool("bTan_2", false);
		m_PlayerAnimator.SetBool("bWashCar_1", false);
		m_PlayerAnimator.SetBool("bWashCar_2", false);
		m_PlayerAnimator.SetBool("bChangeChannel", false);
		m_PlayerAnimator.SetBool("bWashDishes", false);
		m_PlayerAnimator.SetBool("bGenericCrouch", false);
		
		_Mycollider.enabled				= true;
		_Mycollider.center				= Vector3.zero;
		
		bPauseNavMesh					= false;
		bIsInActivity					= false;
		bIsInSafeTask					= false;
		
		RemoveCoin();
		
		UpdateCharacterVisual();
		CancelInvoke("RemoveCoin");
		
		ShowNeed(false, ItemsManager.TYPE.none);		
		
		if((m_NavMeshAgent.gameObject.activeInHierarchy == true) && (m_NavMeshAgent.enabled == true))
			m_NavMeshAgent.Resume();
		
		m_NavMeshAgent.angularSpeed = 360;
		
		foreach(ItemInHand m_Items in m_AllItemInHand)
			m_Items.m_Obj.SetActive(false);
	}
	
	/// <summary>
	/// Plays the male or female level-up voice, only for unlocked characters.
	/// </summary>
	public void LevelChange()
	{
		if(Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Unlock == true)
		{
			if(Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Man == true)
				Singleton<FabricManager>.Instance.PlaySFX_3D(FabricManagerID.SoundEvent.cv_male_levelup, gameObject);
			else
				Singleton<FabricManager>.Instance.PlaySFX_3D(FabricManagerID.SoundEvent.cv_female_levelup, gameObject);
		}
	}

	/// <summary>
	/// Update counts this down and resets it after it passes below zero, so it runs 10 to 0, then
	/// -1, then 10 again; OnTriggerStay acts only on 0, about once every twelve Updates.
	/// </summary>
	int	mTriggerCheck;
	
	/// <summary>
	/// Per frame: handles pause changes, advances movement or the prompt timer, tweens toward an
	/// anchor, and restores the layer after touch release.
	/// </summary>
	protected void Update()
	{
		if (Singleton<GameplayManager>.Instance.IsGamePaused == false)
		{
			if(mTriggerCheck-- < 0) mTriggerCheck = 10;
			
			// Waking the rigidbody keeps trigger callbacks coming while the character stands
			// still.
			if(_rigidbody.IsSleeping())
				_rigidbody.WakeUp();
				
			// First unpaused frame after a pause: restore animator speed and the agent's saved
			// velocity and destination.
			if(bIsPause == true)
			{
				bIsPause					= false;
				
				m_PlayerAnimator.speed		= 1;
				
				m_NavMeshAgent.enabled		= true;
				m_NavMeshAgent.velocity 	= oSavedVelocity;
				
				m_NavMeshAgent.destination	= oSavedDestination;
				
				if(bPauseNavMesh == true)
					m_NavMeshAgent.Stop();
				
				bLookatCam					= false;
			}
			else
			{
				// During a prompt task the state machine and walk blend are skipped; only the
				// timer runs until StopPromptTask.
				if(bIsInPromptTask == false)
				{
					m_SM.OnUpdate();
					SetWalkValue();
				}
				else
				{
					if((mPromtTimerDONE -= Time.deltaTime) < 0)
						StopPromptTask();
				}
			}
			
			// Lerp factor 5 per second of frame time: at 60 fps each frame covers about 8% of the
			// remaining distance.
			if(bMustTween_IN == true)
			{
				mMustTweenTimerDONE -= Time.deltaTime;
				
				_transform.position = Vector3.Lerp(_transform.position,
												   oFurnitureAnchorPosition,
												   5 * Time.deltaTime);
				
				// The collider center moves by half the horizontal offset to the pelvis; with the
				// transform at x 10 and the pelvis at x 6, center x becomes 2.
				oColliderCenter.x	= (_transform.position.x - mPelvisTr.position.x) * 0.5f;
				oColliderCenter.z	= (_transform.position.z - mPelvisTr.position.z) * 0.5f;
				
				if(mMustTweenTimerDONE < 0)
				{
					bMustTween_IN = false;
				}
				
				_Mycollider.center	= oColliderCenter;
			}
			
			// Once all fingers are up after a move command, the character goes back to its own
			// layer.
			if((Input.touchCount < 1) && (bHaveMoveInput == true))
			{
				bHaveMoveInput = false;
				gameObject.layer = s_PlayerLayer;
			}
		}
		else
		{
			// First paused frame: freeze the animator and save the agent's state, then disable the
			// agent so it stops moving.
			if(bIsPause == false)
			{
				bIsPause					= true;
				
				m_PlayerAnimator.speed		= 0;
				
				oSavedVelocity				= m_NavMeshAgent.velocity;
				oSavedDestination			= m_NavMeshAgent.destination;
				
				m_NavMeshAgent.enabled		= false;
			}

			if(bLookatCam == true)
				SetAngularRotation();

		}
	}

	public void	HouseLevelUp()
	{

	}
	
	/// <summary>
	/// False while a prompt task runs, or while an activity is on an action other than Walk.
	/// </summary>
	public	bool	CanStartPromptTask()
	{
		bool	mReturnValue = true;
		
		if(bIsInPromptTask == true)
			mReturnValue = false;
			
		if((bIsInActivity == true) && (m_CurrentActivity != null))
		{
			if(m_CurrentActivity.m_Action[m_CurrentActivity.m_ActionIndex]._Action != ActivityManager.ACTION.Walk)
				mReturnValue = false;
		}
			
		return	mReturnValue;
	}
	
	/// <summary>
	/// Disables the collider so no new triggers start during the prompt, then plays the animation
	/// for mPromtTimerTODO seconds.
	/// </summary>
	void	StartPromptTask(Vector3 _PromptPos, Vector3 _PromptTarget, ANIMATION _PromtANIM)
	{
		_Mycollider.enabled = false;
		bIsInPromptTask		= true;
		mPromtANIM			= _PromtANIM;
		mPromtTimerDONE		= mPromtTimerTODO;

		mPromtTarget		= _PromptTarget;
		
		PlayAnim(mPromtANIM);
	}
	
	/// <summary>
	/// Ends the animation and restores the collider. A safe prompt hands control back to
	/// ActivityManager.
	/// </summary>
	void	StopPromptTask()
	{
		_Mycollider.enabled = true;
		
		StopAnim(mPromtANIM);
	
		bIsInPromptTask		= false;
		
		if(bIsInSafeTask == true)
		{
			Singleton<ActivityManager>.Instance.LaunchActivity(this);
		}

		bIsInSafeTask = false;
	
	}

	/// <summary>
	/// The sum of absolute velocity components divided by 40, clamped to 1, drives the "Speed"
	/// blend: velocity (12, 0, -8) gives 20 / 40 = 0.5.
	/// </summary>
	void	SetWalkValue()
	{
		float	mMoveValue = (Mathf.Abs(m_NavMeshAgent.velocity.x) + Mathf.Abs(m_NavMeshAgent.velocity.z) + Mathf.Abs(m_NavMeshAgent.velocity.y)) / 40;
		
		if(mMoveValue < 0) mMoveValue = 0;
		if(mMoveValue > 1) mMoveValue = 1;
		
		m_PlayerAnimator.SetFloat("Speed", mMoveValue);

		oLastPosition = _transform.position;
	}
	
	/// <summary>
	/// Idle gets only an enter callback and moving only an update callback, so all path following
	/// happens in StateMoving_Update.
	/// </summary>
	void		InitStateMachine()
	{
		m_SM = new StateMachine();
		
		m_SM.AddState((int)States.idle);
		m_SM.AddState((int)States.moving);
		
		m_SM.AddCallback((int)States.idle,		StateMachine.CallbackType.LOAD,		StateIdle_Enter);
		m_SM.AddCallback((int)States.moving,	StateMachine.CallbackType.UPDATE,	StateMoving_Update);
	}
	
	void	StateIdle_Enter()
	{
	}

	/// <summary>
	/// Feeds the first waypoint to the agent each update while the animator is in idle or walking.
	/// A waypoint within 3 units (height ignored) is removed along with the trail's first knot, so
	/// the trail shortens as the character walks.
	/// </summary>
	void	StateMoving_Update()
	{
		m_StateInfo = m_PlayerAnimator.GetCurrentAnimatorStateInfo(0);
				
		if(m_StateInfo.nameHash == m_AnimIdle || m_StateInfo.nameHash == m_AnimDeplacement)
		{
			if(m_Path.Count > 0)
			{
				m_NavMeshAgent.SetDestination(m_Path[0]);

				m_TargetCoord = m_Path[0];
				m_TargetCoord.y = _transform.position.y;
					
				if(Vector3.Distance(_transform.position, m_TargetCoord) < 3.0f)
				{
					m_Path.RemoveRange(0, 1);
					
					// erase the previous point of the path
					oTrailRenderer.spline.knots.RemoveRange(0, 1);						
				}
			}
			else
			{
				// An empty path goes idle only when the Pathfinder is no longer drawing for this
				// character, so a path still being dragged keeps the moving state.
				if(Singleton<Pathfinder>.Instance.CharacterMoving != this)
				{
					oTrailRenderer.Clear();
					oTrailRenderer.maxLength = 3000;
					oTrailRenderer.forceUpdate();
	
					m_SM.SetState((int)States.idle);
				}
			}
		}
	}

	/// <summary>
	/// Smoothly turns the character to face the gameplay camera, aiming 5 units above its own
	/// height.
	/// </summary>
	void	SetAngularRotation()
	{
		m_LookAt		= Singleton<GameplayManager>.Instance.m_GameplayCam.position;
		m_LookAt.y		= _transform.position.y + 5;
		
		Quaternion	m_WantedRotation	= Quaternion.LookRotation(m_LookAt - _transform.position);
		
		_transform.rotation				= Quaternion.Lerp(_transform.rotation, m_WantedRotation, Time.deltaTime * 10);
		
		Debug.Log("Moving here!!!");
	}

	/// <summary>
	/// Replaces any path with a single point and switches to moving; the agent picks it up on the
	/// next moving update.
	/// </summary>
	public	void	WalkTo(Vector3 _Path)
	{
		AccurateDestination(false);
		
		m_Path	= new List<Vector3>();

		m_SM.SetState((int)States.moving);
		
		if(bHaveMove == false)
			bHaveMove			= true;
		
		bHaveMoveInput			= true;
		
		m_Path.Add(_Path);
	}
	
	/// <summary>
	/// Drops all waypoints, resets the trail and returns to idle.
	/// </summary>
	public	void	ClearPath()
	{
		m_Path	= new List<Vector3>();
		
		oTrailRenderer.Clear();
		oTrailRenderer.maxLength = 3000;
		oTrailRenderer.forceUpdate();
		
		m_SM.SetState((int)States.idle);
	}

	/// <summary>
	/// Begins a player-drawn path: an empty list, moving state, camera follows the trail, and the
	/// trail marked as input-driven. AddPath then fills the list and EndPath finishes the drag.
	/// </summary>
	public	void	StartPath()
	{
		AccurateDestination(false);

		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_char_pickup);
		
		m_Path	= new List<Vector3>();
		
		m_SM.SetState((int)States.moving);
		
		Singleton<CameraManager>.Instance.SetTarget(oTrailRenderer.transform);

		if(bHaveMove == false)
			bHaveMove			= true;
		
		bHaveMoveInput			= true;
		oTrailRenderer.bInputCharacter = true;
	}
	
	/// <summary>
	/// m_Path must have been created by StartPath, WalkTo or ClearPath first.
	/// </summary>
	public	void	AddPath(Vector3 _Path)
	{
			m_Path.Add(_Path);
	}
	
	public	void	LookAtCam()
	{
	}
	
	/// <summary>
	/// Waypoints are kept, so the character keeps walking after the drag ends.
	/// </summary>
	public	void	EndPath()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_char_drop);
	
		Singleton<CameraManager>.Instance.SetTarget(null);
		
		oTrailRenderer.bInputCharacter = false;
	}
	
	/// <summary>
	/// Marks the box as taken by this character and shows the need bubble; CheckPromptTask opens it
	/// when the character reaches it.
	/// </summary>
	public	void	StartUnBoxActivity(FurnitureBehavior _oFurniture)
	{
		bIsInActivity = true;

		_oFurniture.m_UnboxAssign	= true;
		
		m_FurnitureToOpen			= _oFurniture;
		
		ShowNeed(true, _oFurniture._ItemType);
	}
	
	/// <summary>
	/// Walk actions reset bHaveMove so trigger checks wait until the character moves again; other
	/// actions except Reward and Tap turn the collider off.
	/// </summary>
	public	void	StartActivity(ActivityManager.Activity _CurrentActivity)
	{
		m_LastActivity		= _CurrentActivity.m_ActivityType;
		m_CurrentActivity	= _CurrentActivity;
		
		if(m_CurrentActivity.m_Action[m_CurrentActivity.m_ActionIndex]._Action == ActivityManager.ACTION.Walk)
			bHaveMove		= false;
		else
		{
			if(
				(m_CurrentActivity.m_Action[m_CurrentActivity.m_ActionIndex]._Action != ActivityManager.ACTION.Reward) &&
				(m_CurrentActivity.m_Action[m_CurrentActivity.m_ActionIndex]._Action != ActivityManager.ACTION.Walk) &&
				(m_CurrentActivity.m_Action[m_CurrentActivity.m_ActionIndex]._Action != ActivityManager.ACTION.Tap)
				)
				_Mycollider.enabled = false;
		}
		bIsInActivity			= true;
	}
	
	/// <summary>
	/// Turns the collider back on and clears the current activity.
	/// </summary>
	public	void	EndActivity(bool bSuccess)
	{
		_Mycollider.enabled = true;
		
		m_CurrentActivity = null;

		bIsInActivity			= false;
	}
	
	public	void MoveToPos(Vector3 _pos)
	{

	}
	
	
	// called by the HUD when the previous click did not hit the UI
	public void	HudTap()
	{
		if(oPlayerBubble != null)
			oPlayerBubble.HudTap();
	}

	/// <summary>
	/// True creates a bubble over the character and, for a real item, a second bubble over that
	/// furniture; false removes both and tells the HUD the need is over.
	/// </summary>
	public	void	ShowNeed (bool _Active, ItemsManager.TYPE _Items)
	{
		if(_Active == true)
		{
			Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_bubble);
			HUDWindow.Instance.CharacterNeedInteraction(mCharacterIndex, true);
			
			GameObject	mGameObject = Instantiate(Resources.Load("Gameplay/Character/NeedBubble", typeof(GameObject))) as GameObject;
			mGameObject.transform.parent	= HUDWindow.Instance.oBubbleHolder;
			
			oPlayerBubble				= mGameObject.GetComponent<NeedBubble>();
			
			// A Dance activity with no item shows the stereo as its need.
			if(m_CurrentActivity != null && m_CurrentActivity.m_ActivityType == ActivityManager.TYPE.Dance && _Items == ItemsManager.TYPE.none)
				oPlayerBubble.PushNeed(_transform, ItemsManager.TYPE.Stereo, this);			
			else
				oPlayerBubble.PushNeed(_transform, _Items, this);
			
			// Reward and none have no furniture, so no destination bubble is made for them.
			if((_Items != ItemsManager.TYPE.none)
				&&
				_Items != ItemsManager.TYPE.Reward)
			{
				GameObject	mFurnitureBubble	= Instantiate(Resources.Load("Gameplay/Character/NeedBubble", typeof(GameObject))) as GameObject;
				mFurnitureBubble.transform.parent	= HUDWindow.Instance.oBubbleHolder;
				oFurnitureBubble					= mFurnitureBubble.GetComponent<NeedBubble>();
				
				oFurnitureBubble.PushNeed(Singleton<ItemsManager>.Instance.GetFurniture(_Items)._transform, ItemsManager.TYPE.Destination, null);
			}
			else if(_Items == ItemsManager.TYPE.Reward)
			{
				bCoinReward = true;
			}
			
			if(Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Man == true)
				Singleton<FabricManager>.Instance.PlaySFX_3D(FabricManagerID.SoundEvent.cv_male_prompt, gameObject);
			else
				Singleton<FabricManager>.Instance.PlaySFX_3D(FabricManagerID.SoundEvent.cv_female_prompt, gameObject);
		}
		else
		{
			Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_interaction_end);
			HUDWindow.Instance.CharacterNeedInteraction(mCharacterIndex, false);
			
			if(oPlayerBubble != null)
			{
				oPlayerBubble.Remove();
				oPlayerBubble = null;
			}
			
			if(oFurnitureBubble != null)
			{
				oFurnitureBubble.Remove();
				oFurnitureBubble = null;
			}
		}
		
	}

	/// <summary>
	/// Forwards accuracy to the furniture bubble and colors the trail green when accurate, blue
	/// otherwise.
	/// </summary>
	public	void	AccurateDestination(bool bAccurate)
	{
		if(oFurnitureBubble != null)
			oFurnitureBubble.AccurateDestination(bAccurate);
		
		if(bAccurate == true)
			oTrailMesh.material.color = new Color(0.56f, 0.8f, 0.19f, 1);
		else
			oTrailMesh.material.color = Color.blue;
	}
	
	/// <summary>
	/// Ends a Tap or Reward step through ActivityManager; a pending reward shows a coin effect with
	/// the earned amount for 1.5 seconds.
	/// </summary>
	public	void	TapNeed()
	{
		if(m_CurrentActivity != null && m_CurrentActivity.m_ActivityType != ActivityManager.TYPE.none)
		{
			if((m_CurrentActivity.m_Action[m_CurrentActivity.m_ActionIndex]._Action == ActivityManager.ACTION.Tap) ||
			   (m_CurrentActivity.m_Action[m_CurrentActivity.m_ActionIndex]._Action == ActivityManager.ACTION.Reward))
			{				
				int mCoinEarned = Singleton<ActivityManager>.Instance.EndTask(m_CurrentActivity);
				
				if(bCoinReward == true)
				{
					Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_coin_in);

					bCoinReward		= false;			
					
					oCoinGO 						= Instantiate(Resources.Load("fxCollect_Coin", typeof(GameObject))) as GameObject;
					oCoinGO.transform.parent		= _transform;
					oCoinGO.transform.localPosition	= new Vector3(0, -2.0f, 0);
					
					oCoinGO.GetComponent<fxCoin>().SetCoin(mCoinEarned);
					Invoke("RemoveCoin", 1.5f);

					if(Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Man == true)
						Singleton<FabricManager>.Instance.PlaySFX_3D(FabricManagerID.SoundEvent.cv_male_happy, gameObject);
					else
						Singleton<FabricManager>.Instance.PlaySFX_3D(FabricManagerID.SoundEvent.cv_female_happy, gameObject);
				}
			}
			
			// Allows trigger checks again after any tap during an activity.
			bHaveMove = true;
		}
	}
	
	/// <summary>
	/// Called right away or after 1.5 seconds by Invoke; safe to call with no coin.
	/// </summary>
	public	void	RemoveCoin()
	{
		if(oCoinGO != null)
			Destroy(oCoinGO);
		
		Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_coin_out);
	}
	
	/// <summary>
	/// Shows or hides every held item of that type; dumbbells are tinted with the color saved for
	/// the weights furniture.
	/// </summary>
	public	void	ActiveItem(ActivityManager.ITEMS _type, bool _active)
	{
		foreach(ItemInHand m_Item in m_AllItemInHand)
		{
			if(m_Item.m_ItemType == _type)
			{
				m_Item.m_Obj.SetActive(_active);
				
				switch(_type)
				{
				case ActivityManager.ITEMS.Dumbell_Right:
				case ActivityManager.ITEMS.Dumbell_Left:
					// Dumbbells take the color of the weights' furniture save slot.
					Color	mColor = Singleton<ProgressionManager>.Instance.SaveGameInfo.m_FurnitureInfo[(int)ItemsManager.TYPE.Weight].m_Color;
					m_Item.m_Obj.renderer.material.SetColor("_MainColor", mColor);					
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// At Start only characters 0 and 1, when unlocked, stay active and are dressed; friends are
	/// hidden until GameStarted.
	/// </summary>
	void	LoadSetting()
	{
		if(Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Unlock == false || mCharacterIndex > 1)
			gameObject.SetActive(false);
		else
		{
			Singleton<CharacterManager>.Instance.oCharList.Add(this);
			Singleton<ActivityManager>.Instance.RestartCharacterLoop();
			UpdateCharacterVisual();
		}
	}
	
	/// <summary>
	/// Sets the animator bool, stops the agent with its turning off, and clears the walk path
	/// unless a prompt task is running; then places or turns the character by animation.
	/// </summary>
	public	void	PlayAnim(ANIMATION _Anim)
	{
		string	mAnimBoolName = "b" + _Anim.ToString();
		
		m_PlayerAnimator.SetBool(mAnimBoolName, true);
		
		bPauseNavMesh = true;
		m_NavMeshAgent.Stop();
		
		m_NavMeshAgent.angularSpeed = 0;
		
		// clear the existing path
		if(bIsInPromptTask == false)
			ClearPath();
		
		// These animations tween onto the snapped furniture's anchor and copy its angles; they
		// need oSnappedFurniture set by CheckCollide.
		switch(_Anim)
		{
		case ANIMATION.Fridge:
		case ANIMATION.Couch:
		case ANIMATION.CouchRead:
		case ANIMATION.Bath:
		case ANIMATION.Elastic:
		case ANIMATION.Elliptic:
		case ANIMATION.Nap:
		case ANIMATION.Pool:
		case ANIMATION.Table:
		case ANIMATION.Shower:
		case ANIMATION.Tan_1:
		case ANIMATION.WashDishes:
			
			bMustTween_IN			= true;
			mMustTweenTimerDONE		= mMustTweenTimerTODO;
			
			oFurnitureAnchorPosition		= oSnappedFurniture.m_AnchorPos + oSnappedFurniture._transform.position;

			_transform.localEulerAngles		= oSnappedFurniture.m_Player_EulerAngle;
			break;
		// Tan_2 and ChangeChannel leave position and rotation as they are.
		case ANIMATION.Tan_2:
		case ANIMATION.ChangeChannel:
			break;
		default:
			// Other animations face the furniture or, during a prompt, the prompt target.
			Vector3	mLookAt = Vector3.zero;
			
			if(bIsInPromptTask == false)
				mLookAt = oSnappedFurniture._transform.position;
			else
			{
				mLookAt = mPromtTarget;
				
				if(_Anim != ANIMATION.GenericActing)
				{
					// For a prompt other than GenericActing, character 0 tweens to 4 units from
					// the target on the line to it: target at (0,0,0) and character at (10,0,0)
					// gives an anchor of (4,0,0).
					if(mCharacterIndex == 0)
					{
						bMustTween_IN = true;
						mMustTweenTimerDONE		= mMustTweenTimerTODO;

						Vector3	mVector	= _transform.position - mPromtTarget;
						oFurnitureAnchorPosition	= mPromtTarget + (mVector.normalized * 4.0f);
					}
					else
					{
						// The other character shows a one-coin effect, adds one coin to the HUD
						// and tweens in place.
						oCoinGO 						= Instantiate(Resources.Load("fxCollect_Coin", typeof(GameObject))) as GameObject;
						oCoinGO.transform.parent		= _transform;
						oCoinGO.transform.localPosition	= new Vector3(0, -2.0f, 0);
						
						oCoinGO.GetComponent<fxCoin>().SetCoin(1);
						
						HUDWindow.Instance.CollectMoney(1);
						
						Invoke("RemoveCoin", 1.5f);
						
						bMustTween_IN = true;
						mMustTweenTimerDONE		= mMustTweenTimerTODO;
						
						oFurnitureAnchorPosition = _transform.position;
					}
				}
			}
							
			// Flattening to the character's own height keeps LookAt from tilting it.
			mLookAt.y						= _transform.position.y;
			_transform.LookAt(mLookAt);
			break;
		}
	}
	
	/// <summary>
	/// Clears the bool; except for ChangeChannel and Tan_1, it also restarts the agent, restores
	/// turning, clears the path outside prompts and resets the collider center.
	/// </summary>
	public	void	StopAnim(ANIMATION _Anim)
	{
		string	mAnimBoolName = "b" + _Anim.ToString();
		
		m_PlayerAnimator.SetBool(mAnimBoolName, false);
		
		// ChangeChannel and Tan_1 are followed by other animations, so the agent stays stopped.
		if(_Anim != ANIMATION.ChangeChannel
			&&
			_Anim != ANIMATION.Tan_1)
		{
			bPauseNavMesh = false;
			m_NavMeshAgent.Resume();
			m_NavMeshAgent.angularSpeed = 360;

			// clear the existing path
			if(bIsInPromptTask == false)
				ClearPath();
			
			oColliderCenter		= Vector3.zero;
			_Mycollider.center	= oColliderCenter;
		}
		
		switch(_Anim)
		{
		case ANIMATION.Tan_1:
			break;
		case ANIMATION.ChangeChannel:
			break;
		// These animations end with the agent told to stay where it is.
		case ANIMATION.WashDishes:
		case ANIMATION.Fridge:
		case ANIMATION.GenericActing:
			m_NavMeshAgent.SetDestination(_transform.position);
			break;
		}
	}
	
	/// <summary>
	/// Reads the five saved slot numbers and the gender, then shows one part per body slot.
	/// </summary>
	public	void	UpdateCharacterVisual()
	{
		int	mHair	= Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Hair;
		int	mHead	= Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Head;
		int	mTop	= Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Body;
		int	mLegs	= Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Legs;
		int	mShoes	= Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Shoes;
		
		bool	mMan	= Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Man;
		
		ActiveGoodElement(mHair,	BODY_PART.Hair,		mMan);
		ActiveGoodElement(mHead,	BODY_PART.Head,		mMan);
		ActiveGoodElement(mTop,		BODY_PART.Top,		mMan);
		ActiveGoodElement(mLegs,	BODY_PART.Bottom,	mMan);
		ActiveGoodElement(mShoes,	BODY_PART.Shoes,	mMan);
	}
	
	/// <summary>
	/// Hides every part of that type for both genders, then shows the chosen one; a slot number out
	/// of range leaves the type hidden.
	/// </summary>
	void	ActiveGoodElement(int _active, BODY_PART _type, bool _man)
	{
		BodyPart	mActiveBodyPart = GetBodyPart(_active, _type, _man);
		
		for(int i = 0 ; i < m_AllBodyPart.Count ; i++)
		{
			if(m_AllBodyPart[i].m_Type == _type)
				m_AllBodyPart[i].m_Obj.SetActive(false);
		}
		
		if(mActiveBodyPart != null)
			mActiveBodyPart.m_Obj.SetActive(true);
	}
	
	/// <summary>
	/// Returns the _active-th part matching type and gender, counting from 0: with hair parts
	/// ordered M, F, M, slot 1 for a man returns the third entry. Null if there are not that many.
	/// </summary>
	public	BodyPart	GetBodyPart(int _active, BODY_PART _type, bool _man)
	{
		int	mNumeroBodyPart = -1;
		
		for(int i = 0 ; i < m_AllBodyPart.Count ; i++)
		{
			if(m_AllBodyPart[i].m_Type == _type && m_AllBodyPart[i].m_Man == _man)
			{
				mNumeroBodyPart++;
				
				if(mNumeroBodyPart == _active)
					return m_AllBodyPart[i];
			}
		}

		return null;
	}
	
	public	int				GetCount(BODY_PART _type, bool _man)
	{
		int mNumeroBodyPart = 0;
		
		for(int i = 0 ; i < m_AllBodyPart.Count ; i++)
		{
			if(m_AllBodyPart[i].m_Type == _type && m_AllBodyPart[i].m_Man == _man)
				mNumeroBodyPart++;
		}
		
		return mNumeroBodyPart;
	}
	
	/// <summary>
	/// Steps the saved hair slot with wrap-around: with 4 hairs, 3 + 1 becomes 0 and 0 - 1 becomes
	/// 3. A slot marked non-customizable makes it step forward once more.
	/// </summary>
	public	void			ChangeHair(int _change)
	{
		int mCurrentHair	= Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Hair + _change;
		int mMaxCount		= GetCount(BODY_PART.Hair, Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Man);
		
		// restart
		if(mCurrentHair < 0)
			mCurrentHair = mMaxCount - 1;
		else if(mCurrentHair > (mMaxCount - 1))
			mCurrentHair = 0;
		
		Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Hair = mCurrentHair;

		if(GetBodyPart(mCurrentHair, BODY_PART.Hair, Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Man).m_Customization == false)
			ChangeHair(1);
		else
			UpdateCharacterVisual();
	}
	
	/// <summary>
	/// Same wrap-around as ChangeHair for the head slot, also stepping forward past
	/// non-customizable heads.
	/// </summary>
	public	void			ChangeHead(int _change)
	{
		int mCurrentHead	= Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Head + _change;
		int mMaxCount		= GetCount(BODY_PART.Head, Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Man);
		
		// restart
		if(mCurrentHead < 0)
			mCurrentHead = mMaxCount - 1;
		else if(mCurrentHead > (mMaxCount - 1))
			mCurrentHead = 0;
		
		Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Head = mCurrentHead;

		if(GetBodyPart(mCurrentHead, BODY_PART.Head, Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Man).m_Customization == false)
			ChangeHead(1);
		else
			UpdateCharacterVisual();
	}
	
	/// <summary>
	/// Wraps like ChangeHair but skips non-customizable tops in the requested direction.
	/// </summary>
	public	void			ChangeTop(int _change)
	{
		int mCurrentTop	= Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Body + _change;
		int mMaxCount	= GetCount(BODY_PART.Top, Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Man);
		
		// restart
		if(mCurrentTop < 0)
			mCurrentTop = mMaxCount - 1;
		else if(mCurrentTop > (mMaxCount - 1))
			mCurrentTop = 0;
		
		Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Body = mCurrentTop;
			
		if(GetBodyPart(mCurrentTop, BODY_PART.Top, Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Man).m_Customization == false)
			ChangeTop(_change);
		else
			UpdateCharacterVisual();
	}
	
	public	void			ChangeBottom(int _change)
	{
		int mCurrentBottom	= Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Legs + _change;
		int mMaxCount		= GetCount(BODY_PART.Bottom, Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Man);
		
		// restart
		if(mCurrentBottom < 0)
			mCurrentBottom = mMaxCount - 1;
		else if(mCurrentBottom > (mMaxCount - 1))
			mCurrentBottom = 0;
		
		Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Legs = mCurrentBottom;
		
		if(GetBodyPart(mCurrentBottom, BODY_PART.Bottom, Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Man).m_Customization == false)
			ChangeBottom(_change);
		else
			UpdateCharacterVisual();
	}
	
	public	void			ChangeShoes(int _change)
	{
		int mCurrentShoes	= Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Shoes + _change;
		int mMaxCount		= GetCount(BODY_PART.Shoes, Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Man);
		
		// restart
		if(mCurrentShoes < 0)
			mCurrentShoes = mMaxCount - 1;
		else if(mCurrentShoes > (mMaxCount - 1))
			mCurrentShoes = 0;
		
		Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Shoes = mCurrentShoes;
			
		if(GetBodyPart(mCurrentShoes, BODY_PART.Shoes, Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Man).m_Customization == false)
			ChangeShoes(_change);
		else
			UpdateCharacterVisual();
	}

	/// <summary>
	/// These three only swap the visible outfit; save data is unchanged, so UpdateCharacterVisual
	/// brings the saved outfit back.
	/// </summary>
	public	void	EquipSwimmingClothes()
	{
		EquipSpecial(CLOTHES_SPECIAL.Swimming);
	}

	public	void	EquipSleepingClothes()
	{
		EquipSpecial(CLOTHES_SPECIAL.Sleeping);
	}

	public	void	EquipTrainingClothes()
	{
		EquipSpecial(CLOTHES_SPECIAL.Training);
	}

	/// <summary>
	/// Rerolls top, bottom and shoes into the save data, then shows them.
	/// </summary>
	public	void	EquipRandomClothes()
	{
		ProgressionManager.CharacterInfo	mCharacterInfo	= Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex];
		
		ChooseRandomBodyPart(BODY_PART.Top, 	mCharacterInfo.m_Man);
		ChooseRandomBodyPart(BODY_PART.Bottom, 	mCharacterInfo.m_Man);
		ChooseRandomBodyPart(BODY_PART.Shoes, 	mCharacterInfo.m_Man);
		
		UpdateCharacterVisual();
	}
	
	/// <summary>
	/// For top, bottom and shoes, shows parts with the requested special and the character's gender
	/// and hides the rest; hair and head are untouched.
	/// </summary>
	void	EquipSpecial(CLOTHES_SPECIAL _special)
	{
		foreach(BodyPart m_BodyPart in m_AllBodyPart)
		{
			if(m_BodyPart.m_Type == BODY_PART.Top 		||
			   m_BodyPart.m_Type == BODY_PART.Bottom 	||
			   m_BodyPart.m_Type == BODY_PART.Shoes)
			{
				if(
					(m_BodyPart.m_Special == _special)
					||
					(m_BodyPart.m_Special == CLOTHES_SPECIAL.Sleep_Swim && (_special == CLOTHES_SPECIAL.Sleeping || _special == CLOTHES_SPECIAL.Swimming))
					)
				{
					if(m_BodyPart.m_Man == Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Man)
					{
						m_BodyPart.m_Obj.SetActive(true);
						
						continue;
					}
				}
				// deactivate the existing bodypart
				m_BodyPart.m_Obj.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// A hair or head slot of -1 means none has been chosen yet; clothes are rerolled on every game
	/// start.
	/// </summary>
	void	PrepareFriend()
	{	
		ProgressionManager.CharacterInfo	mCharacterInfo	= Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex];
		
		if(mCharacterInfo.m_Hair == -1)
			ChooseRandomBodyPart(BODY_PART.Hair, 	mCharacterInfo.m_Man, true);
	
		if(mCharacterInfo.m_Head == -1)
			ChooseRandomBodyPart(BODY_PART.Head, 	mCharacterInfo.m_Man, true);

		ChooseRandomBodyPart(BODY_PART.Top, 	mCharacterInfo.m_Man);
		ChooseRandomBodyPart(BODY_PART.Bottom, 	mCharacterInfo.m_Man);
		ChooseRandomBodyPart(BODY_PART.Shoes, 	mCharacterInfo.m_Man);
		
		UpdateCharacterVisual();
	}
	
	/// <summary>
	/// Draws random slots until it finds one allowed for friends and not worn by any friend, then
	/// writes it into the save data. Random.Range excludes its upper bound, so picks run 0 to count
	/// - 1.
	/// </summary>
	void	ChooseRandomBodyPart(BODY_PART _type, bool _man, bool _checkOther = false)
	{
		bool	bChoosen	= false;
		int		mSelected	= 0;
		
		while(bChoosen == false)
		{
			mSelected	= Random.Range(0, GetCount(_type, _man));
			
			if(GetBodyPart(mSelected, _type, _man).m_Friends_Random == true && OtherFriendUseThis(mSelected, _type, _man) == false)
			{
				ProgressionManager.CharacterInfo	mCharacterInfo	= Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex];
				switch(_type)
				{
				case BODY_PART.Hair:
					mCharacterInfo.m_Hair	= mSelected;
					break;
				case BODY_PART.Head:
					mCharacterInfo.m_Head	= mSelected;
					break;
				case BODY_PART.Top:
					mCharacterInfo.m_Body	= mSelected;
					break;
				case BODY_PART.Bottom:
					mCharacterInfo.m_Legs	= mSelected;
					break;
				case BODY_PART.Shoes:
					mCharacterInfo.m_Shoes	= mSelected;
					break;
				}
				bChoosen = true;
			}
			else
				continue;
		}

	}
	
	/// <summary>
	/// Checks friend entries from index 2 of the same gender. This character's own entry is
	/// included, so the slot it already wears counts as taken.
	/// </summary>
	bool	OtherFriendUseThis(int _item, BODY_PART _type, bool _man)
	{
		for(int i = 2 ; i < Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo.Count ; i++)
		{
			ProgressionManager.CharacterInfo	mCharacterInfo	= Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[i];
			
			if(mCharacterInfo.m_Man == _man)
			{
				switch(_type)
				{
				case BODY_PART.Hair:
					if(mCharacterInfo.m_Hair == _item)
						return true;
					break;
				case BODY_PART.Head:
					if(mCharacterInfo.m_Head == _item)
						return true;
					break;
				case BODY_PART.Top:
					if(mCharacterInfo.m_Body == _item)
						return true;
					break;
				case BODY_PART.Bottom:
					if(mCharacterInfo.m_Legs == _item)
						return true;
					break;
				case BODY_PART.Shoes:
					if(mCharacterInfo.m_Shoes == _item)
						return true;
					break;
				}
			}
		}
		
		return false;
	}

	/// <summary>
	/// Runs the prompt and furniture checks only when the throttle counter hits 0.
	/// </summary>
	void OnTriggerStay(Collider _collider)
	{
		if(mTriggerCheck == 0)
		{
			CheckPromptTask(_collider);
			
			if(m_CurrentActivity != null && m_CurrentActivity.m_ActivityType != ActivityManager.TYPE.none && bHaveMove == true)
			{
				if(bIsInPromptTask == false)
					CheckCollide(_collider);
			}
		}
	}

	/// <summary>
	/// Checks on first contact with no throttle.
	/// </summary>
	void OnTriggerEnter(Collider _collider)
	{
		CheckPromptTask(_collider);
		
		if(m_CurrentActivity != null && m_CurrentActivity.m_ActivityType != ActivityManager.TYPE.none && bHaveMove == true)
		{
			if(bIsInPromptTask == false)
				CheckCollide(_collider);
		}
	}
	
	/// <summary>
	/// During a Walk action, touching an interactive collider whose grandparent is the required,
	/// unused furniture snaps to it: the walk stops, the path and trail are cleared, and the step
	/// ends.
	/// </summary>
	void CheckCollide(Collider _collider)
	{
		if(
			(m_CurrentActivity.m_Action[m_CurrentActivity.m_ActionIndex]._Action == ActivityManager.ACTION.Walk) &&
			(_collider.gameObject.layer == InputManager.s_InteractiveLayer)
			)
		{
			FurnitureBehavior	m_TargetFurniture	= _collider.transform.parent.parent.GetComponent<FurnitureBehavior>();
			
			if(m_TargetFurniture != null && m_TargetFurniture._ItemType == m_CurrentActivity.m_Action[m_CurrentActivity.m_ActionIndex]._Item && m_TargetFurniture.InUse == false)
			{
				oSnappedFurniture = m_TargetFurniture;
					
				m_NavMeshAgent.SetDestination(_transform.position);
				
				m_Path.Clear();
	
				oTrailRenderer.Clear();
				oTrailRenderer.maxLength = 3000;
				oTrailRenderer.forceUpdate();
				
				// Ending the walk step lets ActivityManager move to the next action, which can
				// call PlayAnim with oSnappedFurniture already set.
				Singleton<ActivityManager>.Instance.EndTask(m_CurrentActivity);
				
				// Clearing bHaveMove blocks further trigger checks until a later tap or activity
				// sets it again.
				mTriggerCheck = 0;
				bHaveMove	= false;
			}
		}
	}
	
	/// <summary>
	/// Character 0 touching character 1 starts a kiss when both are free and CharacterManager
	/// allows it; bCanKiss is cleared so it cannot repeat at once.
	/// </summary>
	void	CheckPromptTask(Collider _collider)
	{
		if(CanStartPromptTask() == true)
		{
			CharacterBehavior	m_TargetGirl = _collider.transform.gameObject.GetComponent<CharacterBehavior>();
			
			if(
				mCharacterIndex == 0											&&
				m_TargetGirl != null											&&
				m_TargetGirl.mCharacterIndex == 1								&&
				m_TargetGirl.CanStartPromptTask() == true						&&
				Singleton<CharacterManager>.Instance.bCanKiss == true
				)
			{
				Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_kiss_bonus03);
				
				Singleton<GameplayManager>.Instance.m_KissesMaded++;
				
				// give the current progression 1 coins
				Singleton<GameplayManager>.Instance.m_CoinsCollected++;
				Singleton<ProgressionManager>.Instance.Coins++;

				Singleton<CharacterManager>.Instance.bCanKiss	= false;
				StartPromptTask(_transform.position, 	m_TargetGirl._transform.position, 	ANIMATION.Kiss);
				m_TargetGirl.StartPromptTask(m_TargetGirl._transform.position,	_transform.position, 	ANIMATION.Kiss);
				
				Singleton<TutorialManager>.Instance.OpenTutorial(TutorialManager.TUTORIAL_ID.FirstKiss);
			}
			
			// For a non-character collider, its grandparent is checked first as this character's
			// assigned box, then as a safe with coins.
			if(m_TargetGirl == null)
			{
				FurnitureBehavior	m_TargetBox	= _collider.transform.parent.parent.gameObject.GetComponent<FurnitureBehavior>();
				
				if(m_TargetBox != null
					&& m_FurnitureToOpen != null
					&& m_TargetBox.IsInBox == true
					&& m_FurnitureToOpen == m_TargetBox)
				{
					Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_new_item);
					m_TargetBox.Unpackage();

					StartPromptTask(_transform.position, 	m_TargetBox._transform.position, 	ANIMATION.GenericActing);

					if(Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[mCharacterIndex].m_Man == true)
						Singleton<FabricManager>.Instance.PlaySFX_3D(FabricManagerID.SoundEvent.cv_male_suprise, gameObject);
					else
						Singleton<FabricManager>.Instance.PlaySFX_3D(FabricManagerID.SoundEvent.cv_female_suprise, gameObject);
					
					// The box is opened, so the need bubbles close and the character is free of
					// the unbox activity.
					ShowNeed(false, m_TargetBox._ItemType);
					m_FurnitureToOpen	= null;
					bIsInActivity		= false;
				}
				
				if(m_TargetBox == null)
				{
					SafeBehavior	m_TargetSafe = _collider.transform.parent.parent.gameObject.GetComponent<SafeBehavior>();
					
					if(m_TargetSafe != null && m_TargetSafe.CurrentCoin > 0)
					{
						m_TargetSafe.TakeContent();
						
						// bIsInSafeTask makes StopPromptTask relaunch the activity after the
						// animation.
						bIsInSafeTask = true;
						StartPromptTask(_transform.position, 	m_TargetSafe._transform.position, 	ANIMATION.GenericActing);
					}
				}
			}
		}
	}
	
	// this function move the walker outside the box path
	public	void	moveOutofBoxWay(Collider _Collider, FurnitureBehavior _furniture)
	{
		// #1 compare the character avec le choix du joueur
		Vector3	mPosition = _transform.position;
		// A point 4.5 units below the character's position is what gets tested against the box
		// bounds.
		mPosition.y -= 4.5f;
		
		if(_Collider.bounds.Contains(mPosition))
		{
			Vector3 mPushPoint = _furniture.m_PushHere.position;
			mPushPoint.y	   = _transform.position.y;
			
			m_NavMeshAgent.SetDestination(mPushPoint);
		}
		
		if(m_Path != null && m_Path.Count > 0)
		{
			for(int i = 0 ; i < m_Path.Count ; i++)
			{
				if(_Collider.bounds.Contains(m_Path[i]))
				{
					// Cuts the path at the first waypoint inside the box; i set to Count ends the
					// loop.
					m_Path.RemoveRange(i, (m_Path.Count - i));
					
					// reset the loop the path begin to the closest position on the box border
					i = m_Path.Count;
				}
			}
		}
	}
}
