/*
 * Runs a coin safe that fills over time during a game and pays out when its content is taken. Each
 * frame while the game runs unpaused, a countdown adds one coin every m_TimeBetweenSpawn seconds,
 * up to the current tier's m_CoinsMax, enabling the collider and updating a SafeBubble.
 * GameStarted resets the counter and creates that bubble, GameComplete destroys it, and
 * TakeContent turns the coins into currency.
 */
using UnityEngine;
public class SafeBehavior : MonoBehaviour {
	
	#region PRIVATE MEMBERS
	bool m_IsInUse;
	#endregion
	#region PUBLIC MEMBERS
	//preload
	[HideInInspector]
	public Transform _transform;	
	public Renderer m_MainRenderer;
	ProceduralMaterial _material;
	ProceduralPropertyDescription[] m_Properties;
	
	public GameObject m_Furniture;
	
	public Vector3 m_AnchorPos 			= Vector3.zero;
	public Vector3 m_CloseUpCam_Modifier= Vector3.zero;	
	public Vector3 m_Player_EulerAngle  = Vector3.zero;	
	public Vector3 m_PathRoot 			= Vector3.zero;
	
	/// <summary>
	/// Tiers are indexed by ProgressionManager.UpgradeSafe, which must stay within the array.
	/// </summary>
	public SafeUpgrade[] m_SafeUpgrades;
	SafeBubble m_SafeBubble;
	[System.Serializable]
	public class SafeUpgrade{
		public int m_Cost;
		public float m_TimeBetweenSpawn = 20;
		public int m_CoinsMax = 1;
	}
	
	int m_CurrentCoin;
	/// <summary>
	/// Each stored coin is worth this much on payout.
	/// </summary>
	public int mCoinMultiplier= 10;
	float m_CurrentTime;
	public Collider oCollider;
	public int CurrentCoin{
		get{return m_CurrentCoin;}
	}
	public int CurrentUpgrade{
		get{return Singleton<ProgressionManager>.Instance.UpgradeSafe;}
	}
	/// <summary>
	/// True while the stored tier is below the last index; with 3 tiers, for example, upgrades are
	/// allowed from tier 0 and tier 1.
	/// </summary>
	public bool CanUpgrade{
		get{
			if(Singleton<ProgressionManager>.Instance.UpgradeSafe < m_SafeUpgrades.Length - 1){
			return true;			
			}return false;}
	}
	#endregion
	#region MONOBEHAVIOUR	
	void Awake()
	{
		_transform = transform;
	}
	// Use this for initialization
	void Start () {
		oCollider.enabled = false;
		Singleton<GameplayManager>.Instance.m_CallbackGameStarted += GameStarted;
		Singleton<GameplayManager>.Instance.m_CallbackGameCompleted += GameComplete;
	}
	/// <summary>
	/// Unsubscribes the same two callbacks that Start added.
	/// </summary>
	void OnDestroy(){
		Singleton<GameplayManager>.Instance.m_CallbackGameStarted -= GameStarted;
		Singleton<GameplayManager>.Instance.m_CallbackGameCompleted -= GameComplete;
	}
	// Update is called once per frame
	void Update () {
		// Counting stops once the tier's maximum is reached and resumes after TakeContent resets
		// the count to zero. Example: m_TimeBetweenSpawn 20 and m_CoinsMax 1 give one coin 20
		// seconds after the start, reported as maxed.
		if(!Singleton<GameplayManager>.Instance.IsGamePaused && Singleton<GameplayManager>.Instance.IsGameStart)
		{
		if(m_CurrentCoin < m_SafeUpgrades[CurrentUpgrade].m_CoinsMax){
			m_CurrentTime -= Time.deltaTime;
			if(m_CurrentTime < 0f){
				oCollider.enabled = true;
				m_CurrentCoin ++;
				bool _Maxed = false;
				if(m_CurrentCoin == m_SafeUpgrades[CurrentUpgrade].m_CoinsMax)
				{
					_Maxed = true;					
				}
				
				// Update and TakeContent both use m_SafeBubble, which GameStarted creates and
				// GameComplete destroys.
				m_SafeBubble.UpdateCoins(_Maxed, m_CurrentCoin);
				m_CurrentTime = m_SafeUpgrades[CurrentUpgrade].m_TimeBetweenSpawn;
				Singleton<TutorialManager>.Instance.OpenTutorial(TutorialManager.TUTORIAL_ID.Player_Interac_safe);
			}
		}
		}
	}
	#endregion
	
	#region PUBLIC
	public void Upgrade(){
		Singleton<ProgressionManager>.Instance.UpgradeSafe += 1;
	}
	
	public void GameStarted(){
		// reset coin counter
		m_CurrentCoin = 0;
		m_CurrentTime = m_SafeUpgrades[CurrentUpgrade].m_TimeBetweenSpawn;
		//init safe bubble
		GameObject _NewBubble = Instantiate(Resources.Load("Gameplay/Character/SafeBubble", typeof(GameObject))) as GameObject;
		_NewBubble.transform.parent = HUDWindow.Instance.oBubbleHolder;
		// The bubble is created at zero scale, so it stays invisible until something rescales it.
		_NewBubble.transform.localScale = Vector3.zero;
		
		m_SafeBubble = _NewBubble.GetComponent<SafeBubble>();
		m_SafeBubble.PushTarget(_transform);
	}
	
	public void GameComplete(){
		if(m_SafeBubble != null){
			Destroy(m_SafeBubble.gameObject);
			m_SafeBubble = null;
		}
	}
	
	/// <summary>
	/// Pays m_CurrentCoin times mCoinMultiplier: 3 coins at 10 add 30 to the saved coins, the
	/// game's collected total and the HUD. It then hides the bubble by reporting zero coins, and
	/// the disabled collider blocks another take until a new coin spawns.
	/// </summary>
	public void TakeContent(){
		oCollider.enabled = false;
		// give coin to user
		Singleton<FabricManager>.Instance.PlaySFX_3D(FabricManagerID.SoundEvent.io_pl_safe, gameObject);
		
		Singleton<ProgressionManager>.Instance.Coins += m_CurrentCoin *mCoinMultiplier;
		
		// add to gamecollect
		Singleton<GameplayManager>.Instance.m_CoinsCollected += (m_CurrentCoin*mCoinMultiplier);
		
		// update ui
		HUDWindow.Instance.CollectMoney(m_CurrentCoin*(mCoinMultiplier));
		
		// reset value
		m_CurrentCoin = 0;
		
		// update safe label
		m_SafeBubble.UpdateCoins(false, m_CurrentCoin);
	}
	#endregion
}
