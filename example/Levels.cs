// The game's two levels and its prefabs, as the scenes and the Resources folder hold them (art is blank).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static Build;
using T = ItemsManager.TYPE;
using C = ColorManager.COLORS;
using U = UpgradeManager.TYPE;

public static class Levels
{
	// Registers "Loading" and "Gameplay" and the prefabs the code loads; call after Engine.Reset().
	public static void Register()
	{
		Engine.RegisterLevel("Loading", Loading);
		Engine.RegisterLevel("Gameplay", Gameplay);
		using (Engine.PrefabScope())
		{
			Windows();
			Prefabs();
		}
	}

	static void Windows()
	{
		Win<LoadingWindow>(WindowID.ID.LoadingWindow, w =>
		{
			Add<fixSprite>(Go("Logo", w.transform));
			Add<PivotRotation>(Go("Spinner", w.transform), p => { p.rotationAxis = Vector3.forward; p.rotationSpeed = 180; });
		});
		Win<MainMenuWindow>(WindowID.ID.MainMenuWindow, w =>
		{
			GameObject[] p = Parts(w, "Coins", "Level", "Menu");
			Add<CoinsDisplay>(p[0]);
			Btn(Add<LevelHouseDisplay>(p[1]), "OnClick_Level");
			foreach (string m in new[] { "OnClick_Play", "OnClick_Option", "OnClick_Help" }) Btn(w, m, p[2]);
			Add<localiseTitle>(Go("Title", p[2].transform));
		});
		Win<HUDWindow>(WindowID.ID.HUDWindow, w =>
		{
			GameObject[] p = Parts(w, "Coins", "Level", "Time", "Faces", "Buttons");
			Add<CoinsDisplay>(p[0]);
			LevelHouseDisplay l = Add<LevelHouseDisplay>(p[1]);
			w.oLevelLabel = l.m_LabelLevel;
			Btn(l, "OnClick_Level");
			Clip(Add<TimeDisplay>(p[2]).m_AnimHurry, "Hurry", 1);
			w.m_BG_NordatiaFaces = Child<UISprite>(p[3].transform, "BG");
			w.m_SizeBG_Characters = new float[] { 150, 250, 350, 450, 550, 650 };
			w.m_NordatiaFace = new List<GameObject>();
			w.m_HUDCharDisplays = new HUDCharDisplay[6];
			for (int i = 0; i < 6; i++)
			{
				GameObject f = Go("Face" + i, p[3].transform, i * 100);
				w.m_NordatiaFace.Add(f);
				w.m_HUDCharDisplays[i] = Add<HUDCharDisplay>(f);
				Wire(f, w.gameObject, "onClick_Chars" + (i + 1));
				foreach (string k in new[] { "hair", "head" })
				{
					List<GameObject> l4 = new List<GameObject>();
					for (int j = 0; j < 4; j++) l4.Add(Go(k + j, f.transform));
					typeof(HUDWindow).GetField("m_char" + (i + 1) + "_" + k).SetValue(w, l4);
				}
			}
			foreach (string m in new[] { "OnClick_Pause", "OnClick_Win", "OnClick_Lose" }) Btn(w, m, p[4]);
			Clip(w.oFxCoinAnim = Child<Animation>(w.transform, "FxCoin"), "FxCoin", 1);
		});
		Win<OptionPopup>(WindowID.ID.OptionPopup, w => Add<ChangeVisualForPC>(Child<UISprite>(w.transform, "PC").gameObject));
		Win<PausePopup>(WindowID.ID.PausePopup);
		Win<CreditsPopup>(WindowID.ID.CreditsPopup, w =>
		{
			w.m_Credits = Go("Credits", w.transform).transform;
			w.m_PosDepart = new Vector3(0, -400, 0);
			w.m_PosFin = new Vector3(0, 400, 0);
			foreach (FieldInfo f in typeof(CreditsPopup).GetFields())
				if (f.FieldType == typeof(UILabel)) f.SetValue(w, Child<UILabel>(w.m_Credits, f.Name));
			GameObject s = Go("Scroll", w.transform);
			s.AddComponent<UIPanel>();
			s.AddComponent<BoxCollider>().size = new Vector3(400, 300, 1);
			GameObject t = Child<UILabel>(s.transform, "Thanks").gameObject;
			Add<LabelLocalizated>(t, x => x.m_ID_Localization = "ID_Credits_Title");
			Add<CreditsScroller>(t);
		});
		Win<HelpPopup>(WindowID.ID.HelpPopup, w => { w.m_Button_Back = Btn(w, "Click_Back"); w.m_Button_Next = Btn(w, "Click_Next"); });
		Win<TutorialPopup>(WindowID.ID.TutorialPopup);
		Win<TwoButtonPopup>(WindowID.ID.TwoButtonPopup, w =>
		{
			w.m_LabelButton1 = Caption(Btn(w, "OnClick_Button1"));
			w.m_LabelButton2 = Caption(Btn(w, "OnClick_Button2"));
		});
		Win<ResultBetweenPopup>(WindowID.ID.ResultBetweenPopup);
		Win<ResultPopup>(WindowID.ID.ResultPopup, w => Clip(w.m_Anim_Bonus = Child<Animation>(w.transform, "Bonus"), "ButtonSizeIN", 0.3f));
		Win<HouseLevelPopup>(WindowID.ID.HouseLevelPopup, w =>
		{
			w.m_FrameCurrentLevel = new UISprite[5];
			for (int i = 0; i < 5; i++) (w.m_FrameCurrentLevel[i] = Child<UISprite>(w.transform, "Frame" + i)).spriteName = "frameLevel";
		});
		Win<CustomizationPopup>(WindowID.ID.CustomizationPopup);
		Win<SafeUpgradePopup>(WindowID.ID.SafeUpgradePopup, w =>
		{
			w.m_Upgrade = Go("Upgrade", w.transform);
			w.m_ButtonUpgrade = Btn(w, "Click_Upgrade", w.m_Upgrade);
			w.m_CostLabel = Child<UILabel>(w.m_ButtonUpgrade.transform, "Cost");
			w.m_UpgradeLabel = new[] { Child<UILabel>(w.m_ButtonUpgrade.transform, "Label"), Child<UILabel>(w.m_Upgrade.transform, "Title") };
			w.m_Maxed = Go("Maxed", w.transform);
			w.m_MaxLabel = Child<UILabel>(w.m_Maxed.transform, "Label");
		});
		Win<ColorPickerWindow>(WindowID.ID.ColorPickerWindow, w =>
		{
			// four layouts, only one active: 3 or 4 colours, or 2 or 3 on a little device
			GameObject l3 = w.m_3Colors = Go("3Colors", w.transform), l4 = w.m_4Colors = Go("4Colors", w.transform);
			GameObject s2 = w.m_2Colors_Little = Go("2Colors_Little", w.transform), s3 = w.m_3Colors_Little = Go("3Colors_Little", w.transform);
			w.m_ColorsDisplay3 = Slots(w, l3, 3);
			w.m_ColorsDisplay4 = Slots(w, l4, 4);
			w.m_ColorsDisplay2_Little = Slots(w, s2, 2);
			w.m_ColorsDisplay3_Little = Slots(w, s3, 3);
			w.m_Btn_Top3 = Btn(w, "Click_Top", l3).gameObject;
			w.m_Btn_Bottom3 = Btn(w, "Click_Bottom", l3).gameObject;
			w.m_Btn_Top4 = Btn(w, "Click_Top", l4).gameObject;
			w.m_Btn_Bottom4 = Btn(w, "Click_Bottom", l4).gameObject;
			w.m_Btn_Top2 = Btn(w, "Click_Top", s2).gameObject;
			w.m_Btn_Bottom2 = Btn(w, "Click_Bottom", s2).gameObject;
			w.m_Btn_Top3_Little = Btn(w, "Click_Top", s3).gameObject;
			w.m_Btn_Bottom3_Little = Btn(w, "Click_Bottom", s3).gameObject;
			// the upgrade panel beside the 3 (little: 2) colours
			w.m_ButtonUpgrade = Btn(w, "Click_Upgrade", l3);
			w.m_CostUpgrade = Child<UILabel>(w.m_ButtonUpgrade.transform, "Cost");
			w.m_UpgradeLabel = Child<UILabel>(w.m_ButtonUpgrade.transform, "Label");
			w.m_BonusTime = Go("BonusTime", l3.transform);
			w.m_BonusCoins = Go("BonusCoins", l3.transform);
			w.m_ButtonUpgrade_Little = Btn(w, "Click_Upgrade", s2);
			w.m_CostUpgrade_Little = Child<UILabel>(w.m_ButtonUpgrade_Little.transform, "Cost");
			w.m_BonusTime_Little = Go("BonusTime", s2.transform);
			w.m_BonusCoins_Little = Go("BonusCoins", s2.transform);
		});
	}

	// Colour slots: a buy button with its price, and a preview button (the preview icon).
	static ColorDisplay[] Slots(ColorPickerWindow w, GameObject parent, int n)
	{
		ColorDisplay[] a = new ColorDisplay[n];
		for (int i = 0; i < n; i++)
			a[i] = Add<ColorDisplay>(Go("Color" + i, parent.transform, 0, -100 * i), d =>
			{
				d.m_Button_Buy = Btn(w, "Click_Color0" + i, d.gameObject);
				d.m_Button_Buy_GO = d.m_Button_Buy.gameObject;
				d.m_Cost = Child<UILabel>(d.m_Button_Buy.transform, "Cost");
				d.m_IconPreview = Go("Preview", d.transform);
				d.m_Button_Preview = Btn(w, "Click_Preview_Color0" + i, d.m_IconPreview);
				d.m_Button_Preview_GO = d.m_Button_Preview.gameObject;
			});
		return a;
	}

	static void Prefabs()
	{
		GameObject b = Go("NeedBubble", null, 0, UI_Y, 0);
		Animation a = b.AddComponent<Animation>();
		Clip(a, "NeedBubbleIN", 0.3f);
		Clip(a, "NeedBubbleOUT", 0.3f);
		b.AddComponent<UIPanel>();
		b.AddComponent<UIButton>();
		Wire(b, b, "Tap").m_Widgets[0].m_ColorAffected = false; // the bubble sets its background's alpha itself
		Add<NeedBubble>(b, n =>
		{
			n.m_BgSprite = b.GetComponent<UISprite>();
			n.m_IcoSprite = (n.m_Ico = Go("Ico", b.transform)).AddComponent<UISprite>();
			n.m_IcoArrowSprite = (n.m_IcoArrow = Go("Arrow", b.transform)).AddComponent<UISprite>();
			Add<CursorOscillation>(n.m_IcoArrow, c => { c.axis = Vector3.up; c.amplitude = 10; c.speed = 5; });
			n._oOffset = new Vector3(0, 0, 6);
		});
		Resources.Register("Gameplay/Character/NeedBubble", b);

		GameObject s = Go("SafeBubble", null, 0, UI_Y, 0);
		Clip(a = s.AddComponent<Animation>(), "ButtonSizeIN", 0.3f);
		Clip(a, "ButtonSizeOUT", 0.3f);
		Add<SafeBubble>(s, x => x._oOffset = new Vector3(0, 0, 8));
		Resources.Register("Gameplay/Character/SafeBubble", s);

		GameObject t = Go("TrailRenderer");
		Add<SplineTrailRenderer>(t);
		t.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "Trail" };
		Resources.Register("Gameplay/TrailRenderer/TrailRenderer", t);

		GameObject c = Go("fxCollect_Coin");
		Add<LookAtCam>(c);
		Add<fxCoin>(c);
		Add<PivotRotation>(Go("Coin", c.transform), p => p.rotationSpeed = 360).gameObject.AddComponent<MeshRenderer>();
		Resources.Register("fxCollect_Coin", c);

		Resources.Register("logoNordatia", new Sprite { name = "logoNordatia" });
		foreach (TutorialManager.TUTORIAL_ID id in System.Enum.GetValues(typeof(TutorialManager.TUTORIAL_ID)))
			Resources.Register("Tutorials/" + id, Go("Tuto_" + id));
	}

	static void Loading()
	{
		GameObject g = Go("WindowsManager", null, 0, UI_Y, 0);
		Camera ui = Child<Camera>(g.transform, "UICamera", 0, 0, -100);
		ui.orthographicSize = 360;
		Add<WindowsManager>(g).m_Displays.Add(new WindowsManager.DisplayInfo { m_Camera = ui });
		Add<ApplicationManager>(Go("ApplicationManager"));
	}

	static readonly float[] s_Colors =
	{
		1, .6f, .75f,  .3f, .8f, .3f,  1, 1, 1,  1, .8f, .65f,  1, .9f, .2f,  .8f, .8f, .8f,  .2f, .4f, 1,  .1f, .1f, .1f,
		.35f, .35f, .35f,  .25f, .35f, .85f,  .13f, .55f, .13f,  .55f, .35f, .2f,  1, .55f, .1f,  .9f, .1f, .1f,
		.78f, .64f, .78f,  1, .8f, .85f,  1, .88f, .75f,  1, .93f, .85f,  .75f, .55f, .4f,  0, .9f, .9f,
	};

	static void Gameplay()
	{
		// the world camera looks straight down on the house
		GameObject cam = Go("WorldCamera", null, 0, 100, 0);
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		cam.AddComponent<Camera>().orthographicSize = 45;
		Add<CameraManager>(cam);
		Add<FPSCounter>(cam);
		Add<GameplayManager>(Go("GameplayManager"), g => g.m_GameplayCam = cam.transform);
		Add<InputManager>(Go("InputManager"));
		Add<ColorManager>(Go("ColorManager"), m =>
		{
			m.m_ColorDatas = new List<ColorManager.ColorData>();
			for (int i = 0; i < 20; i++)
				m.m_ColorDatas.Add(new ColorManager.ColorData { m_ColorID = (C)i, m_Color = new Color(s_Colors[3 * i], s_Colors[3 * i + 1], s_Colors[3 * i + 2]) });
		});
		TimeManager tm = Add<TimeManager>(Go("TimeManager"), x =>
		{
			x.oDawnMat = new Material { name = "Dawn" };
			x.oDayMat = new Material { name = "Day" };
			x.oDuskMat = new Material { name = "Dusk" };
		});
		Add<SortingLayerModifier>(tm.oCloudList[0].gameObject, x => { x.m_SortingLayer = "Clouds"; x.m_OrderInLayer = 1; });

		// the ground, under the residents' triggers (their tops are above the pieces', so a touch finds them)
		GameObject house = Go("House");
		GameObject ground = Go("Ground", Go("Floor", house.transform).transform, 0, -9, 0);
		ground.layer = LayerMask.NameToLayer("Ground");
		ground.AddComponent<BoxCollider>().size = new Vector3(400, 2, 400);
		MeshRenderer hr = house.AddComponent<MeshRenderer>();
		hr.sharedMaterial = new Material { name = "House" };
		Add<RenderQueueModifier>(house, x => x.m_RenderersLists = new[] { new RenderQueueModifier.RenderersList { m_Value = 2450, m_Renderers = new Renderer[] { hr } } });

		Piece(T.Sofa_1, -25, 15, U.BONUS_COINS, 500, 0, C.Pink, C.Blue, C.Green, C.Red, C.Black);
		Piece(T.DeskTV, -8, 22, U.BONUS_TIME, 600, 150, C.Black, C.White, C.Dark_Gray, C.Light_Gray, C.Royal_Blue);
		Piece(T.Stereo, 8, 22, U.BONUS_COINS, 400, 100, C.Red, C.Black, C.Yellow, C.Cyan);
		Piece(T.Fridge, 25, 15, U.BONUS_TIME, 450, 0, C.White, C.Light_Gray, C.Red, C.Cyan, C.Green);
		Piece(T.Bed, -25, -15, U.BONUS_TIME, 700, 200, C.Soft_Pink, C.Lilac, C.Light_Peach, C.Brown, C.Blue);
		Piece(T.Shower, -8, -22, U.BONUS_COINS, 500, 120, C.White, C.Cyan, C.Light_Gray, C.Peach);
		Piece(T.Weight, 8, -22, U.BONUS_COINS, 550, 180, C.Black, C.Red, C.Orange, C.Forest_Green);
		Piece(T.Pool, 25, -15, U.BONUS_TIME, 900, 300, C.Blue, C.Cyan, C.Royal_Blue, C.Green);

		GameObject safe = Go("Safe", null, 38, 0, 0);
		Add<SafeBehavior>(safe, x =>
		{
			x.m_Furniture = Go("Mesh", safe.transform);
			x.m_MainRenderer = x.m_Furniture.AddComponent<MeshRenderer>();
			x.oCollider = Interactive(safe);
			x.m_SafeUpgrades = new[]
			{
				new SafeBehavior.SafeUpgrade { m_Cost = 0, m_TimeBetweenSpawn = 20, m_CoinsMax = 3 },
				new SafeBehavior.SafeUpgrade { m_Cost = 300, m_TimeBetweenSpawn = 15, m_CoinsMax = 5 },
				new SafeBehavior.SafeUpgrade { m_Cost = 800, m_TimeBetweenSpawn = 12, m_CoinsMax = 8 },
				new SafeBehavior.SafeUpgrade { m_Cost = 1500, m_TimeBetweenSpawn = 10, m_CoinsMax = 12 },
			};
		});
		Add<FaceCamera>(Go("Sign", safe.transform, 0, 8), x => x.m_Camera = cam.GetComponent<Camera>());

		float[] at = { -5, 0, 5, 0, -75, -20, -75, -10, -75, 0, -75, 10 };
		for (int i = 0; i < 6; i++) Resident(i, at[2 * i], at[2 * i + 1]);
	}

	// The trigger a resident meets, on layer Interactive, two levels under the piece; from the floor
	// up, so a resident standing in the piece is inside it (the colour picker moves residents out).
	static Collider Interactive(GameObject g)
	{
		GameObject i = Go("Interactive", Go("Colliders", g.transform).transform);
		i.layer = LayerMask.NameToLayer("Interactive");
		BoxCollider b = i.AddComponent<BoxCollider>();
		b.isTrigger = true;
		b.size = new Vector3(8, 14, 8);
		b.center = new Vector3(0, -1, 0);
		return b;
	}

	// A piece of furniture; its colours cost `price` and 100 more for each next one.
	static void Piece(T type, float x, float z, U up, int upCost, int price, params C[] colors)
	{
		GameObject g = Go(type.ToString(), null, x, 0, z);
		GameObject mesh = Go("Mesh", g.transform);
		MeshRenderer mr = mesh.AddComponent<MeshRenderer>();
		mr.sharedMaterials = new Material[] { new ProceduralMaterial("Color") { name = type + "Substance" } };
		Animator box = Go("Box", g.transform).AddComponent<Animator>();
		SkinnedMeshRenderer bm = Go("BoxMesh", box.transform).AddComponent<SkinnedMeshRenderer>();
		bm.sharedMaterial = new Material { name = "Box" };
		bm.sharedMaterial.SetColor("_MainColor", Color.white);
		GameObject buy = Go("ToPurchase", g.transform);
		Add<PurchaseTileUtilities>(buy);
		buy.transform.localScale = new Vector3(8, 1, 6); // its parts stay at unit scale under the stretched tile
		Add<FurnitureBehavior>(g, f =>
		{
			f._ItemType = type;
			f.m_MainRenderer = mr;
			f.m_FurnitureAnim = mesh.AddComponent<Animator>();
			f.m_BoxAnimator = box;
			f.m_BoxMat = new[] { bm };
			f.m_ToPurchase = buy;
			f.m_Furnitures = new[] { mesh };
			f.m_FurnitureColliders = new[] { Interactive(g) };
			f.m_FurnitureUpgrades = new[] { Go("Upgrade", g.transform) };
			f.m_PushHere = Go("PushHere", g.transform, 0, 0, -9).transform;
			f.m_AnchorPos = new Vector3(0, 0, -2);
			f.m_Player_EulerAngle = new Vector3(0, 180, 0);
			f.m_TypeUpgrade = up;
			f.m_CostUpgrade = upCost;
			f.m_ShopData = new List<BaseFurniture.ShopData>();
			for (int i = 0; i < colors.Length; i++) f.m_ShopData.Add(new BaseFurniture.ShopData { m_ColorID = colors[i], m_Cost = price + 100 * i });
		});
		Add<Item>(g, it => { it.m_ItemType = type; it.m_AvailableAtStart = price == 0; });
	}

	static readonly CharacterBehavior.CLOTHES_SPECIAL[][] s_Specials =
	{
		new CharacterBehavior.CLOTHES_SPECIAL[0], new CharacterBehavior.CLOTHES_SPECIAL[0],
		new[] { CharacterBehavior.CLOTHES_SPECIAL.Training, CharacterBehavior.CLOTHES_SPECIAL.Sleeping, CharacterBehavior.CLOTHES_SPECIAL.Swimming },
		new[] { CharacterBehavior.CLOTHES_SPECIAL.Training, CharacterBehavior.CLOTHES_SPECIAL.Sleeping, CharacterBehavior.CLOTHES_SPECIAL.Swimming },
		new[] { CharacterBehavior.CLOTHES_SPECIAL.Training, CharacterBehavior.CLOTHES_SPECIAL.Sleep_Swim },
	};

	// A resident (0 and 1 the couple, 2 to 5 the friends) with the body parts of both sexes: per
	// part 4 or 5 everyday ones, then the special outfits, which are not customized nor random.
	static void Resident(int index, float x, float z)
	{
		GameObject g = Go("Char" + index, null, x, 0, z);
		g.layer = CharacterBehavior.s_PlayerLayer;
		g.AddComponent<Rigidbody>();
		BoxCollider bc = g.AddComponent<BoxCollider>();
		bc.isTrigger = true;
		bc.size = new Vector3(4, 14, 4);
		g.AddComponent<NavMeshAgent>().speed = 15;
		GameObject model = Go("Model", g.transform);
		Animator an = model.AddComponent<Animator>();
		an.defaultState = "Base.Idle";
		Add<SoundAnimPlayer>(model);
		Add<QualityExecute>(model, q => q.bAnimator = true);
		List<CharacterBehavior.BodyPart> parts = new List<CharacterBehavior.BodyPart>();
		foreach (bool man in new[] { true, false })
			for (int k = 0; k < 5; k++)
			{
				CharacterBehavior.BODY_PART type = (CharacterBehavior.BODY_PART)k;
				int n = k < 2 ? 4 : 5;
				for (int j = 0; j < n + s_Specials[k].Length; j++)
				{
					CharacterBehavior.BodyPart p = new CharacterBehavior.BodyPart { m_Type = type, m_Man = man, m_Obj = Go((man ? "M_" : "F_") + type + "_" + (j < n ? j.ToString() : s_Specials[k][j - n].ToString()), model.transform) };
					if (j >= n) { p.m_Special = s_Specials[k][j - n]; p.m_Customization = p.m_Friends_Random = false; }
					p.m_Obj.SetActive(false);
					parts.Add(p);
				}
			}
		List<CharacterBehavior.ItemInHand> items = new List<CharacterBehavior.ItemInHand>();
		foreach (ActivityManager.ITEMS it in System.Enum.GetValues(typeof(ActivityManager.ITEMS)))
		{
			GameObject o = Go("Item_" + it, model.transform);
			o.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = it.ToString() };
			o.SetActive(false);
			items.Add(new CharacterBehavior.ItemInHand { m_ItemType = it, m_Obj = o });
		}
		Add<CharacterBehavior>(g, c =>
		{
			c.mCharacterIndex = index;
			c.m_PlayerAnimator = an;
			c.m_AllBodyPart = parts;
			c.m_AllItemInHand = items;
			c.mPelvisTr = Go("Pelvis", model.transform).transform;
		});
	}
}
