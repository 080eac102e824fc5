/*
 * Runs the in-game HUD. It shows one face for each character in CharacterManager and dresses each
 * face with the hair and head variants stored in the save data. It also sizes the face background
 * to match the character count. Its buttons open the pause and result popups, or pan the camera to
 * a character and tap it. A static instance lets other code reach the HUD; Awake sets it and
 * OnDestroy clears it. The static m_NextScreen names the window that is pushed once the fade-out
 * completes.
 */
using UnityEngine;
using System.Collections.Generic;

//HUD Win

public class HUDWindow : SpecialAnimWindow
{
	//MAIN
	public static WindowID.ID m_NextScreen;

	//WIDGET
	public UILabel		oLevelLabel;

	//Character On HUD
	public UISprite				m_BG_NordatiaFaces;
	public List<GameObject>		m_NordatiaFace;
	/// <summary>
	/// Background widths are indexed by character count minus one. With 3 characters,
	/// SetupCharacters uses element 2.
	/// </summary>
	public float[]				m_SizeBG_Characters;
	/// <summary>
	/// CharacterNeedInteraction indexes this array directly by character id.
	/// </summary>
	public HUDCharDisplay[]		m_HUDCharDisplays;
	private int					m_Nbr_Characters;

	public Transform	oBubbleHolder;

	private static HUDWindow m_Instance;

	public static HUDWindow Instance
	{
		get
		{
			return m_Instance;
		}
	}

	//~Character On HUD

	//Nordatia Face
	public List<GameObject>		m_char1_head;
	public List<GameObject>		m_char1_hair;

	public List<GameObject>		m_char2_head;
	public List<GameObject>		m_char2_hair;

	public List<GameObject>		m_char3_head;
	public List<GameObject>		m_char3_hair;

	public List<GameObject>		m_char4_head;
	public List<GameObject>		m_char4_hair;

	public List<GameObject>		m_char5_head;
	public List<GameObject>		m_char5_hair;
	
	public List<GameObject>		m_char6_head;
	public List<GameObject>		m_char6_hair;

	//Gotta Coins
	public Animation	oFxCoinAnim;
	public UILabel		oFXCoinLabels;

	private NeedBubble	m_TopNeedBubble = null;

	private bool		m_HUD_Active = true;

	public NeedBubble TopNeedBubble
	{
		get{ return m_TopNeedBubble;}
		set{ m_TopNeedBubble = value;}
	}
	protected override void	Awake()
	{
		// Both transition types are assigned before base.Awake runs, so they are already set while
		// it runs.
		m_AnimINType = TYPE.Keep_Coins_Level;
		m_AnimOUTType = TYPE.Keep_Coins_Level;

		base.Awake ();

		m_Instance = this;

		//Sort All Characters
		foreach(GameObject _head in m_NordatiaFace)
		{
			// Every face starts hidden; SetupCharacters later shows only as many faces as there
			// are characters.
			_head.SetActive(false);
		}
	}

	//MONOBEHAVIOUR
	protected override void Start()
	{
		base.Start ();
		Singleton<FabricManager>.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_poppup_in );

		SetupCharacters();

	}

	protected override void OnDestroy()
	{
		base.OnDestroy ();

		m_Instance = null;
	}

	public void CollectMoney(int mMoney)
	{
		oFxCoinAnim.Play();
		// The coin animation replays on each call; for example, mMoney 25 shows as "+25".
		oFXCoinLabels.text = "+" + mMoney.ToString();
	}

	//Character functions
	public void SetupCharacters()
	{
		// The character count decides how many faces are shown and which background width is used.
		// It must not exceed the size of m_NordatiaFace or of the six variant lists.
		m_Nbr_Characters = Singleton<CharacterManager>.Instance.oCharList.Count;
		
		//Sort Face
		SetAllFaceInvisible();
		// All variants are hidden first because UpdateCharacterVisual only turns objects on. With
		// 2 characters, faces 0 and 1 are shown and each gets its saved hair and head.
		for(int i = 0; i < m_Nbr_Characters; i++)
		{
			m_NordatiaFace[i].SetActive(true);
			UpdateCharacterVisual(i);
		}
		
		m_BG_NordatiaFaces.width = (int)m_SizeBG_Characters[m_Nbr_Characters - 1];
	}
	
	//Buttons
	public void OnClick_Pause()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );
		// Gameplay is paused before the pause popup is pushed on this window's display.
		Singleton<GameplayManager>.Instance.IsGamePaused = true;
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.PausePopup, 0, null, "Popups", GetDisplayIndex());
	}

	public void OnClick_Win()
	{
		// The win flag is set before the result popup opens. OnClick_Lose does the same but sets
		// it to false.
		Singleton<GameplayManager>.Instance.m_win = true;
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.ResultPopup, 0, null, "Popups", GetDisplayIndex());
	}
	
	public void OnClick_Lose()
	{
		Singleton<GameplayManager>.Instance.m_win = false;
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.ResultPopup, 0, null, "Popups", GetDisplayIndex());
	}

	//OnClick_Chars
	public void onClick_Chars1()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );
		// Each onClick_CharsN targets character N-1. The camera pans to that character's
		// transform, then HudTap is called on it.
		Singleton<CameraManager>.Instance.SetAutoPanTarget(Singleton<CharacterManager>.Instance.GetCharacter(0)._transform, -1f, false);
		Singleton<CharacterManager>.Instance.GetCharacter(0).HudTap();
	}

	public void onClick_Chars2()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );
		Singleton<CameraManager>.Instance.SetAutoPanTarget(Singleton<CharacterManager>.Instance.GetCharacter(1)._transform, -1f, false);
		Singleton<CharacterManager>.Instance.GetCharacter(1).HudTap();
	}

	public void onClick_Chars3()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );
		Singleton<CameraManager>.Instance.SetAutoPanTarget(Singleton<CharacterManager>.Instance.GetCharacter(2)._transform, -1f, false);
		Singleton<CharacterManager>.Instance.GetCharacter(2).HudTap();
	}

	public void onClick_Chars4()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );
		Singleton<CameraManager>.Instance.SetAutoPanTarget(Singleton<CharacterManager>.Instance.GetCharacter(3)._transform, -1f, false);
		Singleton<CharacterManager>.Instance.GetCharacter(3).HudTap();
	}

	public void onClick_Chars5()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );
		Singleton<CameraManager>.Instance.SetAutoPanTarget(Singleton<CharacterManager>.Instance.GetCharacter(4)._transform, -1f, false);
		Singleton<CharacterManager>.Instance.GetCharacter(4).HudTap();
	}

	public void onClick_Chars6()
	{
		Singleton<FabricManager>.Instance.PlaySFX_2D( FabricManagerID.SoundEvent.ui_pl_clic );
		Singleton<CameraManager>.Instance.SetAutoPanTarget(Singleton<CharacterManager>.Instance.GetCharacter(5)._transform, -1f, false);
		Singleton<CharacterManager>.Instance.GetCharacter(5).HudTap();
	}
	//~OnClick_Chars

	//ActivateHUD
	public void ActivateHUD(bool _active, bool _keepCoins = false)
	{
		// An animation plays only when the state changes; passing the current value does nothing.
		// _keepCoins selects the Keep_Coins transition instead of All.
		if(m_HUD_Active != _active)
		{
			m_HUD_Active = _active;
			
			TYPE _transiType = TYPE.All;
			
			if(_keepCoins)
			{
				_transiType = TYPE.Keep_Coins;
			}
			
			if(m_HUD_Active)
			{
				PlayAnimIN(_transiType);
			}
			else
			{
				PlayAnimOUT(_transiType);
			}
		}
	}

	//Character Need Display
	public void CharacterNeedInteraction(int _id, bool _inNeed)
	{
		// _id is used as an index into m_HUDCharDisplays, so it must be in range.
		m_HUDCharDisplays[_id].NeedInteraction(_inNeed);
	}

	public override bool OnBackButton()
	{
		// Unlike OnClick_Pause, this leaves IsGamePaused unchanged and uses display 0; it returns
		// true.
		Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.PausePopup, 0, null, "Popups", 0);
		return true;
	}

	public override void OnFadeOutComplete()
	{
		base.OnFadeOutComplete();
		// This class never assigns the static m_NextScreen, so it must be set before the fade-out
		// ends.
		Singleton<WindowsManager>.Instance.PushWindow(HUDWindow.m_NextScreen, 0, null, "Windows", 0);
	}

	public override void OnFadeInComplete ()
	{

		base.OnFadeInComplete ();
	}

	private void SetAllFaceInvisible()
	{

		foreach (GameObject _head in m_char1_head) 
		{
			_head.SetActive(false);
		}
		foreach (GameObject _hair in m_char1_hair) 
		{
			_hair.SetActive(false);
		}

		foreach (GameObject _head in m_char2_head) 
		{
			_head.SetActive(false);
		}
		foreach (GameObject _hair in m_char2_hair) 
		{
			_hair.SetActive(false);
		}

		foreach (GameObject _head in m_char3_head) 
		{
			_head.SetActive(false);
		}
		foreach (GameObject _hair in m_char3_hair) 
		{
			_hair.SetActive(false);
		}

		foreach (GameObject _head in m_char4_head) 
		{
			_head.SetActive(false);
		}
		foreach (GameObject _hair in m_char4_hair) 
		{
			_hair.SetActive(false);
		}

		foreach (GameObject _head in m_char5_head) 
		{
			_head.SetActive(false);
		}
		foreach (GameObject _hair in m_char5_hair) 
		{
			_hair.SetActive(false);
		}

		foreach (GameObject _head in m_char6_head) 
		{
			_head.SetActive(false);
		}
		foreach (GameObject _hair in m_char6_hair) 
		{
			_hair.SetActive(false);
		}

	}

	public void UpdateCharacterVisual(int _CharacterIndex)
	{
		// The saved hair and head values are variant indexes into this character's lists. For
		// example, m_Hair 2 on character 0 turns on m_char1_hair[2].
		int _hair = Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[_CharacterIndex].m_Hair;
		int _head = Singleton<ProgressionManager>.Instance.SaveGameInfo.m_CharacterInfo[_CharacterIndex].m_Head;

		ActiveGoodHair(_hair,_CharacterIndex);
		ActiveGoodHead(_head,_CharacterIndex);
	}
	
	private void ActiveGoodHair(int _active, int _index)
	{
		// Indexes 0 to 5 map to m_char1 through m_char6; any other index changes nothing.
		switch(_index)
		{
		case 0:
			m_char1_hair[_active].SetActive(true);
			break;
		case 1:
			m_char2_hair[_active].SetActive(true);
			break;
		case 2:
			m_char3_hair[_active].SetActive(true);
			break;
		case 3:
			m_char4_hair[_active].SetActive(true);
			break;
		case 4:
			m_char5_hair[_active].SetActive(true);
			break;
		case 5:
			m_char6_hair[_active].SetActive(true);
			break;

		default:
			break;
		}
	}

	private void ActiveGoodHead(int _active, int _index)
	{
		switch(_index)
		{
		case 0:
			m_char1_head[_active].SetActive(true);
			break;
		case 1:
			m_char2_head[_active].SetActive(true);
			break;
		case 2:
			m_char3_head[_active].SetActive(true);
			break;
		case 3:
			m_char4_head[_active].SetActive(true);
			break;
		case 4:
			m_char5_head[_active].SetActive(true);
			break;
		case 5:
			m_char6_head[_active].SetActive(true);
			break;
		default:
			break;
		}
	}
}
