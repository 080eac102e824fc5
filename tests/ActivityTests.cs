/*
 * Tests drive the game with text scripts passed to Game.Do, such as tap, click, drag and wait, and
 * then check residents, furniture, the HUD and the singleton managers, some private fields read by
 * reflection. Each test starts from Game.AtMenu or Game.Playing, or from the Play or House helpers
 * built on AtMenu. Play sets the save's coins, buys pieces at the menu and starts play. House also
 * sends Char0 to the sofa and Char1 to the fridge. Close is applied after most steps so that no
 * tutorial popup is on top when the next step runs.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using A = ActivityManager.ACTION;
using T = ActivityManager.TYPE;

public class ActivityTests
{
	static CharacterBehavior C(int i) { return Game.Find("Char" + i).GetComponent<CharacterBehavior>(); }
	static FurnitureBehavior F(string n) { return Game.Find(n).GetComponent<FurnitureBehavior>(); }
	static ProgressionManager PM { get { return Singleton<ProgressionManager>.Instance; } }
	static GameplayManager GM { get { return Singleton<GameplayManager>.Instance; } }
	/// <summary>
	/// Reads a non-public instance field by name; for a name that does not exist GetField gives
	/// null, so GetValue then throws a NullReferenceException.
	/// </summary>
	static object P(object o, string f) { return o.GetType().GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }
	/// <summary>
	/// The action at the current index of the resident's current activity; a resident with no
	/// activity makes this throw.
	/// </summary>
	static A Step(int i) { ActivityManager.Activity a = C(i).CurrentActivity; return a.m_Action[a.m_ActionIndex]._Action; }
	/// <summary>
	/// True when any body part's object with this name is active.
	/// </summary>
	static bool Wears(int i, string n) { return C(i).m_AllBodyPart.Exists(p => p.m_Obj.name == n && p.m_Obj.activeSelf); }
	static CharacterManager CM { get { return Singleton<CharacterManager>.Instance; } }
	static NeedBubble Bubble(int i) { return (NeedBubble)P(C(i), "oPlayerBubble"); }
	/// <summary>
	/// Script that pauses and quits to the menu through OnClick_Quit and OnClick_Button2; tests
	/// append "click OnClick_Play" to start again.
	/// </summary>
	const string Quit = "click OnClick_Pause\nclick OnClick_Quit\nclick OnClick_Button2\nwait 2\n";
	static bool Alert(int i) { return HUDWindow.Instance.m_HUDCharDisplays[i].m_AlertIcon.activeSelf; }

	static Game Close(Game g)
	{
		while (Game.Top() is TutorialPopup) g.Do("click Click_Quit\nwait 1");
		return g;
	}

	// A save with these coins; the first colour of each piece bought at the menu, then Play.
	static Game Play(int coins, params string[] pieces)
	{
		Game g = Game.AtMenu();
		PM.Coins = coins;
		// For each piece: tap it, close tutorials, pick the first colour, close again.
		foreach (string p in pieces) Close(Close(g.Do("tap " + p + "\nwait 1")).Do("click Click_Color00\nwait 1"));
		return Close(g.Do("click OnClick_Play\nwait 2"));
	}

	// Sofa and fridge bought, played and unpacked: Char0 is sent to the sofa, Char1 to the fridge.
	static Game House()
	{
		return Play(0, "Sofa_1", "Fridge").Do("drag Char0 Sofa_1\nwait 2\ndrag Char1 Fridge\nwait 2");
	}

	// A player's tap on the bubble over resident i.
	static void TapBubble(Game g, int i)
	{
		// Finds the tap button over resident i in Host.Show() text, as "Tap" or "Tap 2" for
		// example, and clicks it; with no match the group is empty and the click names no button.
		g.Do("click " + Regex.Match(Host.Show(), @"button (Tap(?: \d+)?) \(bubble over Char" + i + @"\)").Groups[1].Value + "\nwait 1");
	}

	[Fact]
	public void NeedReachTimedAnimationAndReward()
	{
		Game g = House();
		Assert.Equal(T.Couch, C(0).CurrentActivity.m_ActivityType);
		Assert.Equal(A.Walk, Step(0));
		Assert.Equal("icoBigCouch", Bubble(0).m_IcoSprite.spriteName);
		Assert.Equal(F("Sofa_1").transform, P(P(C(0), "oFurnitureBubble"), "_oTarget"));
		Assert.True(Alert(0) && Alert(1));
		// A second drag to the same pieces moves Char0 from Walk to Anim, as checked next.
		g.Do("drag Char0 Sofa_1\ndrag Char1 Fridge\nwait 1");
		Assert.Equal(A.Anim, Step(0));
		Assert.True(Vector3.Distance(new Vector3(-25, 0, 13), C(0).transform.position) < 0.5f);
		Assert.True(Fabric.EventManager.Instance.IsEventActive("io_pl_fridge", null));
		// Ten seconds of paused time do not finish the step: after resuming and 2.5 s it is still
		// Anim, and 2 s later it is Reward, so the step ends between 2.5 s and 4.5 s of unpaused
		// time.
		g.Do("click OnClick_Pause\nwait 10\nclick OnClick_Resume\nwait 2.5");
		Assert.Equal(A.Anim, Step(0));
		g.Do("wait 2");
		Assert.Equal(A.Reward, Step(0));
		Assert.False(Fabric.EventManager.Instance.IsEventActive("io_pl_fridge", null));
		TapBubble(g, 0);
		// Coins started at 0, so the single Couch reward is 6.
		Assert.Equal(6, PM.Coins);
		Assert.Equal(6, GM.m_CoinsCollected);
		Assert.Equal(1, GM.m_ActivitiesComplete);
		Assert.Equal("+6", C(0).GetComponentsInChildren<fxCoin>()[0].coinLabels.text);
		Assert.Equal(T.Couch, C(0).CurrentActivity.m_ActivityType);
	}

	// Upgrades bought in the colour picker: the sofa's (more coins) doubles the Couch reward, the
	// fridge's (less time) halves its 3 s step; neither gives the other's bonus.
	[Fact]
	public void AnUpgradedPieceGivesItsBonus()
	{
		Game g = Close(House().Do(Quit));
		PM.Coins = 950;
		// Each piece is tapped, upgraded and confirmed; the 950 coins cover both upgrades exactly,
		// as the next assertion checks.
		foreach (string p in new[] { "Sofa_1", "Fridge" }) Close(Close(g.Do("tap " + p + "\nwait 1")).Do("click Click_Upgrade\nwait 1\nclick Click_OK\nwait 1"));
		Assert.True(PM.Coins == 0 && F("Sofa_1").IsUpgrade && F("Fridge").IsUpgrade);
		Close(g.Do("click OnClick_Play\nwait 2"));
		// Whichever resident was given the Couch activity takes the sofa; the other takes the
		// fridge.
		int sofa = C(0).CurrentActivity.m_ActivityType == T.Couch ? 0 : 1, fridge = 1 - sofa;
		// apart, so that they don't meet and kiss
		g.Do("drag Char" + sofa + " " + (10 * sofa - 5) + " -10 -25 -10 Sofa_1\ndrag Char" + fridge + " " + (10 * fridge - 5) + " 8 25 8 Fridge");
		// Polls up to 50 times 0.1 s, 5 s in all, until the fridge step reaches Anim.
		for (int n = 0; n < 50 && Step(fridge) != A.Anim; n++) g.Do("wait 0.1");
		// 1.6 s is just over half of the 3 s step, so only the halved time can reach Reward here.
		g.Do("wait 1.6");
		Assert.Equal(A.Reward, Step(fridge));
		TapBubble(g, fridge);
		// Coins were 0 after the upgrades, so the fridge reward is 5 and was not doubled.
		Assert.Equal(5, PM.Coins);
		for (int n = 0; n < 80 && Step(sofa) != A.Reward; n++) g.Do("wait 0.1");
		TapBubble(g, sofa);
		// The sofa adds 12, twice the 6 seen without the upgrade.
		Assert.Equal(5 + 12, PM.Coins);
	}

	[Fact]
	public void TapStepPropsAndOutfit()
	{
		Game g = Play(1000, "DeskTV", "Weight").Do("drag Char0 DeskTV\nwait 2\ndrag Char1 Weight\nwait 2\ndrag Char0 DeskTV\ndrag Char1 Weight\nwait 1");
		Assert.True(C(0).m_AllItemInHand[(int)ActivityManager.ITEMS.Remote].m_Obj.activeSelf);
		Assert.True(Fabric.EventManager.Instance.IsEventActive("io_pl_tv", null));
		GameObject d = C(1).m_AllItemInHand[0].m_Obj;
		Assert.True(Wears(1, "F_Top_Training") && d.activeSelf);
		// The held item is tinted with the colour saved for the Weight piece.
		Assert.Equal(PM.SaveGameInfo.m_FurnitureInfo[(int)ItemsManager.TYPE.Weight].m_Color, d.renderer.material.GetColor("_MainColor"));
		g.Do("wait 5");
		Assert.Equal(A.Tap, Step(0));
		Assert.Equal("icoTap", Bubble(0).m_IcoSprite.spriteName);
		TapBubble(g, 0);
		Assert.Equal(A.Anim, Step(0));
		g.Do("wait 4");
		// Four more seconds finish Char1's step, and the held item is hidden again.
		Assert.True(Step(1) == A.Reward && !d.activeSelf);
	}

	[Fact]
	public void UnpackingTheBox()
	{
		Game g = Play(0, "Sofa_1");
		FurnitureBehavior s = F("Sofa_1");
		Assert.Equal(s, C(0).m_FurnitureToOpen);
		Assert.Equal("icoBigCouch", Bubble(0).m_IcoSprite.spriteName);
		Assert.True(C(1).m_FurnitureToOpen == null && C(1).CurrentActivity == null);
		g.Do("drag Char0 Sofa_1\nwait 2");
		// Unpacking shows the first furniture model and hides the box animator.
		Assert.True(s.IsActive && !s.IsInBox && s.m_Furnitures[0].activeSelf && !s.m_BoxAnimator.gameObject.activeSelf);
		ProgressionManager.FurnitureInfo f = PM.SaveGameInfo.m_FurnitureInfo[(int)ItemsManager.TYPE.Sofa_1];
		Assert.True(f.m_Unlock && !f.m_inBox);
		Assert.Equal(T.Couch, C(0).CurrentActivity.m_ActivityType);
		Assert.Null(C(1).CurrentActivity);
	}

	[Fact]
	public void KissOncePerGame()
	{
		// Dragging Char0 to x 3, z 0 brings the two residents together for their first kiss.
		Game g = Game.Playing().Do("drag Char0 3 0\nwait 1");
		Assert.Equal(TutorialManager.TUTORIAL_ID.FirstKiss, TutorialPopup.m_CurrentTutorial);
		Assert.True(Game.Top() is TutorialPopup && !CM.bCanKiss);
		Assert.Equal("+1", C(1).GetComponentsInChildren<fxCoin>()[0].coinLabels.text);
		// A second meeting in the same game adds no kiss and no coin; only a new Play sets
		// bCanKiss again.
		Close(g).Do("wait 1\ndrag Char0 -5 0 3 0\nwait 2");
		Assert.Equal(1, GM.m_KissesMaded);
		Assert.Equal(1, GM.m_CoinsCollected);
		Assert.Equal(1, PM.Coins);
		Close(g.Do(Quit + "click OnClick_Play\nwait 2"));
		Assert.True(CM.bCanKiss);
	}

	[Fact]
	public void PhaseEndStopsActivitiesThenBoxesGoFirst()
	{
		Game g = Close(Play(0, "Sofa_1", "Fridge").Do("drag Char0 3 0\nwait 1"));
		Assert.Equal(1, GM.m_KissesMaded);
		g.Do("wait 1\ndrag Char0 Sofa_1\nwait 4");
		Assert.Equal(T.Couch, C(0).CurrentActivity.m_ActivityType);
		// Waits up to 30 times 5 s, 150 s in all, for the between-phases result popup.
		for (int n = 0; n < 30 && !(Game.Top() is ResultBetweenPopup); n++) Close(g.Do("wait 5"));
		Assert.True(C(0).CurrentActivity == null && P(C(0), "oPlayerBubble") == null && C(1).m_FurnitureToOpen == null);
		Assert.False(Alert(0) || Alert(1));
		Assert.True(CM.bCanKiss);
		Close(g.Do("click OnClick_Resume\nwait 2"));
		// After resuming, the roles are swapped: Char0 must now open the fridge and Char1 has the
		// Couch activity.
		Assert.Equal(F("Fridge"), C(0).m_FurnitureToOpen);
		Assert.Equal(T.Couch, C(1).CurrentActivity.m_ActivityType);
	}

	[Fact]
	public void FriendsJoinWithOwnLooksAndLeave()
	{
		Game g = Game.AtMenu();
		var ci = PM.SaveGameInfo.m_CharacterInfo;
		// Unlocks residents 2 to 4 before play, giving five in the list.
		for (int i = 2; i < 5; i++) ci[i].m_Unlock = true;
		Close(g.Do("click OnClick_Play\nwait 2"));
		var a = ci[2];
		var b = ci[4];
		// The two friends get distinct hair, head, body, legs and shoes.
		Assert.True(a.m_Hair >= 0 && a.m_Head >= 0 && a.m_Hair != b.m_Hair && a.m_Head != b.m_Head && a.m_Body != b.m_Body && a.m_Legs != b.m_Legs && a.m_Shoes != b.m_Shoes);
		Assert.Equal(5, CM.oCharList.Count);
		Assert.True(C(2).transform.position.x > -70);
		Assert.True(HUDWindow.Instance.m_NordatiaFace[4].activeSelf && HUDWindow.Instance.m_char3_hair[a.m_Hair].activeSelf);
		int hair = a.m_Hair, head = a.m_Head;
		Close(g.Do(Quit));
		// Quitting hides the friend, moves it to x -75 and leaves only the two residents in the
		// list.
		Assert.True(!C(2).gameObject.activeSelf && CM.oCharList.Count == 2 && C(2).transform.position.x == -75);
		Close(g.Do("click OnClick_Play\nwait 2"));
		// The friend keeps the same hair and head in the next game.
		Assert.True(hair == a.m_Hair && head == a.m_Head);
	}

	[Fact]
	public void ResidentTakesTheSafeCoins()
	{
		// After 21 s the safe holds 1 coin.
		Game g = Close(Game.Playing().Do("wait 21"));
		SafeBehavior s = Game.Find("Safe").GetComponent<SafeBehavior>();
		Assert.Equal(1, s.CurrentCoin);
		g.Do("drag Char1 Safe\nwait 4");
		Assert.Equal(0, s.CurrentCoin);
		// Emptying the safe gives 10 coins.
		Assert.True(PM.Coins == 10 && GM.m_CoinsCollected == 10);
		Assert.Equal("+10", HUDWindow.Instance.oFXCoinLabels.text);
		Assert.False((bool)P(HUDWindow.Instance.oBubbleHolder.GetComponentsInChildren<SafeBubble>()[0], "m_Showed"));
	}

	[Fact]
	public void HudFacesPanToTheirResident()
	{
		Game g = Play(0, "Sofa_1", "Fridge");
		HUDWindow h = HUDWindow.Instance;
		// With two residents, face slot 1 is shown, slot 2 is hidden, and the face background is
		// 250 wide.
		Assert.True(h.m_NordatiaFace[1].activeSelf && !h.m_NordatiaFace[2].activeSelf && h.m_BG_NordatiaFaces.width == 250);
		Assert.True(h.m_char2_hair[0].activeSelf && h.m_char2_head[0].activeSelf && !h.m_char2_hair[1].activeSelf);
		g.Do("click onClick_Chars2\nwait 2");
		Vector3 cam = GM.m_GameplayCam.position;
		// The camera pans near x 5, z 0 after Chars2 is clicked.
		Assert.True(Mathf.Abs(cam.x - 5) < 1 && Mathf.Abs(cam.z) < 1);
		Assert.Equal(-10, Bubble(1).Depth);
		g.Do("click onClick_Chars1\nwait 1");
		// The selected resident's bubble gets depth -10 and the other one gets -20.
		Assert.True(Bubble(0).Depth == -10 && Bubble(1).Depth == -20);
	}

}
