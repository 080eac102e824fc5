/*
 * Drives a running game with text commands to check the furniture colour shop, the safe upgrade
 * popup and character customization from the outside. Each test starts a game and closes the
 * expected tutorial with Tuto. It then reads window fields and scene objects through the static
 * helpers, which look up their target again on every access, so they always see the current
 * objects, including after Game.AtMenu(true) reloads the save. Slots and Arrows turn a colour
 * picker's slot row and scroll arrows into short strings, so one assertion covers a whole layout.
 * Coins are set directly on ProgressionManager to put prices in or out of reach.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using C = ColorManager.COLORS;
using TID = TutorialManager.TUTORIAL_ID;

public class ShopTests
{
	const string Sofa = "tap ground -28 18"; // a corner of Sofa_1 no resident covers
	/// <summary>
	/// Yields null when no colour picker is open, which the tests use to check that the window
	/// closed.
	/// </summary>
	static ColorPickerWindow P { get { return Game.Open<ColorPickerWindow>(); } }
	static FurnitureBehavior Sofa1 { get { return Game.Find("Sofa_1").GetComponent<FurnitureBehavior>(); } }
	static ProgressionManager PM { get { return ProgressionManager.Instance; } }
	/// <summary>
	/// A button is taken to accept clicks when its collider is enabled.
	/// </summary>
	static bool On(Component b) { return b.GetComponent<Collider>().enabled; }
	static Color Col(C c) { return ColorManager.Instance.GetColor(c); }
	/// <summary>
	/// Each active part name is followed by a space, so a Contains check for "F_Hair_3 " cannot
	/// also match a longer name such as "F_Hair_30".
	/// </summary>
	static string Worn(string c) { return string.Join(" ", Game.Find(c).GetComponent<CharacterBehavior>().m_AllBodyPart.Where(p => p.m_Obj.activeSelf).Select(p => p.m_Obj.name)) + " "; }

	/// <summary>
	/// Checks that a tutorial popup is on top and is the given tutorial, then closes it and waits a
	/// second so that later commands reach the window beneath; returns the same game for chaining.
	/// </summary>
	static Game Tuto(Game g, TID id)
	{
		Assert.IsType<TutorialPopup>(Game.Top());
		Assert.Equal(id, TutorialPopup.m_CurrentTutorial);
		return g.Do("click Click_Quit\nwait 1");
	}

	// colour, * framed, price (x: buy disabled) or owned, and equipped when the preview icon is hidden
	static string Slots(ColorDisplay[] s)
	{
		// The slot's sprite colour is mapped back to a colour id by exact Color match in
		// ColorManager's list; an unframed Red slot showing 300 with its buy collider off gives
		// "Red 300x".
		return string.Join(", ", s.Select(d => ColorManager.Instance.m_ColorDatas.Find(x => x.m_Color == d.m_ColorSprite.color).m_ColorID
			+ (d.m_FrameSprite.spriteName == "frameUnpackOn" ? "*" : "") + (d.m_Button_Buy_GO.activeSelf ? " " + d.m_Cost.text + (On(d.m_Button_Buy) ? "" : "x") : " owned")
			+ (d.m_IconPreview.activeSelf ? "" : " equipped")));
	}

	/// <summary>
	/// An empty string means neither arrow is shown and "^v" means both.
	/// </summary>
	static string Arrows(GameObject top, GameObject bottom) { return (top.activeSelf ? "^" : "") + (bottom.activeSelf ? "v" : ""); }

	[Fact]
	public void LockedPieceShowsForPreviewMovesResidentsAwayAndCancelHidesIt()
	{
		// Char0 is dragged onto Sofa_1 first, so the test can check that opening the preview moves
		// her off the piece (z below 11).
		Game g = Game.Playing().Do("drag Char0 Sofa_1\nwait 4\n" + Sofa + "\nwait 1");
		Tuto(g, TID.First_Time_Tap_New_Item).Do("wait 3");
		Assert.True(Sofa1.m_Furnitures[0].activeSelf);
		Assert.False(Sofa1.m_ToPurchase.activeSelf);
		Assert.True(Game.Find("Char0").transform.position.z < 11);
		// Input detection is off while the picker is open and must come back, together with camera
		// following, after Cancel.
		Assert.False(InputManager.Instance.DetectionEnable);
		g.Do("click Click_Cancel\nwait 1");
		Assert.Null(P);
		Assert.False(Sofa1.m_Furnitures[0].activeSelf);
		Assert.True(Sofa1.m_ToPurchase.activeSelf);
		Assert.True(InputManager.Instance.DetectionEnable && CameraManager.Instance.bFollowInput);
	}

	[Fact]
	public void SlotsShowColoursPricesAndScrollWithArrowsHiddenAtTheEnds()
	{
		Game g = Game.AtMenu();
		PM.Coins = 200;
		// With 200 coins, Blue at 100 and Green at 200 are affordable, while Red at 300 and Black
		// at 400 show the x once they scroll into view.
		Tuto(g.Do("tap Sofa_1\nwait 1"), TID.First_Time_Tap_New_Item);
		ColorPickerWindow w = P;
		Assert.True(w.m_3Colors.activeSelf && !w.m_4Colors.activeSelf && !w.m_2Colors_Little.activeSelf && !w.m_3Colors_Little.activeSelf);
		Assert.Equal("Pink* 0, Blue 100, Green 200", Slots(w.m_ColorsDisplay3));
		Assert.Equal("v", Arrows(w.m_Btn_Top3, w.m_Btn_Bottom3));
		// Each Click_Bottom shifts the three visible slots down one colour; the top arrow appears
		// once Pink is hidden, and the bottom arrow goes once Black, the last colour, is shown.
		g.Do("click Click_Bottom");
		Assert.Equal("Blue 100, Green 200, Red 300x", Slots(w.m_ColorsDisplay3));
		Assert.Equal("^v", Arrows(w.m_Btn_Top3, w.m_Btn_Bottom3));
		g.Do("click Click_Bottom");
		Assert.Equal("Green 200, Red 300x, Black 400x", Slots(w.m_ColorsDisplay3));
		Assert.Equal("^", Arrows(w.m_Btn_Top3, w.m_Btn_Bottom3));
		g.Do("click Click_Top\nclick Click_Top");
		Assert.Equal("Pink* 0, Blue 100, Green 200", Slots(w.m_ColorsDisplay3));
		Assert.Equal("v", Arrows(w.m_Btn_Top3, w.m_Btn_Bottom3));
	}

	[Fact]
	public void PreviewIsUndoneByOkAndBuyingBoxesTheLockedPieceAndIsSaved()
	{
		Game g = Game.AtMenu();
		PM.Coins = 150;
		// Previewing the second colour, Blue, paints the sofa without buying it, and the frame
		// moves to Blue.
		Tuto(g.Do("tap Sofa_1\nwait 1"), TID.First_Time_Tap_New_Item).Do("click Click_Preview_Color01");
		Assert.Equal(Col(C.Blue), Sofa1.m_CurrentColor);
		// With 150 coins, Green at 200 is now out of reach.
		Assert.Equal("Pink 0, Blue* 100, Green 200x", Slots(P.m_ColorsDisplay3));
		// OK on an unbought preview puts the sofa back to Pink and leaves it locked.
		g.Do("click Click_OK\nwait 1");
		Assert.Null(P);
		Assert.Equal(Col(C.Pink), Sofa1.m_CurrentColor);
		Assert.True(Sofa1.m_ToPurchase.activeSelf);
		// Buying Blue closes the picker and boxes the piece; 150 - 100 leaves 50 coins and one
		// furniture added.
		g.Do("tap Sofa_1\nwait 1\nclick Click_Color01\nwait 1");
		Assert.Null(P);
		Assert.True(Sofa1.IsInBox);
		Assert.Equal(50, PM.Coins);
		Assert.Equal(1, PM.FurnitureAdded);
		// After reloading the save, the box, the Blue colour and the coins all remain, and the
		// saved Blue entry for Sofa_1 is both owned and equipped.
		Game.AtMenu(true);
		Assert.True(Sofa1.IsInBox);
		Assert.Equal(Col(C.Blue), Sofa1.m_CurrentColor);
		Assert.Equal(50, PM.Coins);
		ProgressionManager.ColorInfo ci = PM.SaveGameInfo.m_FurnitureInfo[(int)ItemsManager.TYPE.Sofa_1].m_ColorInfos[(int)C.Blue];
		Assert.True(ci.m_Owned && ci.m_Equipped);
	}

	[Fact]
	public void UpgradeOnAPlacedPieceIsPaidShownSavedAndAddsASlot()
	{
		// This screen setting selects the little layouts, so the picker uses the _Little variants,
		// starting with two slots.
		Game g = new Game(screen: "1280 720 320").Do("wait 5");
		while (Game.Top() is TutorialPopup) g.Do("click Click_Quit\nwait 1");
		Tuto(g.Do("tap Sofa_1\nwait 1"), TID.First_Time_Tap_New_Item);
		Assert.True(P.m_2Colors_Little.activeSelf && !P.m_3Colors_Little.activeSelf && !P.m_3Colors.activeSelf);
		Assert.Equal("Pink* 0, Blue 100x", Slots(P.m_ColorsDisplay2_Little));
		Assert.Equal("v", Arrows(P.m_Btn_Top2, P.m_Btn_Bottom2));
		// Buying the free Pink slot places the sofa, and Play starts the day so the piece can be
		// used.
		g.Do("click Click_Color00\nwait 1\nclick OnClick_Play\nwait 2");
		while (Game.Top() is TutorialPopup) g.Do("click Click_Quit\nwait 1");
		// Once a resident activates the placed sofa, tapping its free corner shows the Can_Upgrade
		// tutorial and the upgrade panel.
		g.Do("drag Char0 Sofa_1\nwait 5");
		Assert.True(Sofa1.IsActive);
		Tuto(g.Do(Sofa + "\nwait 1"), TID.Can_Upgrade);
		// The upgrade costs 500, so with the coins at hand its button collider is off.
		Assert.Equal("500", P.m_CostUpgrade_Little.text);
		Assert.False(On(P.m_ButtonUpgrade_Little));
		bool coinsIcon = P.m_BonusCoins_Little.activeSelf && !P.m_BonusTime_Little.activeSelf; // Sofa_1 gives BONUS_COINS
		g.Do("click Click_Cancel\nwait 1");
		// 600 coins makes the upgrade affordable, and paying 500 leaves 100.
		PM.Coins = 600;
		g.Do(Sofa + "\nwait 1");
		Assert.True(On(P.m_ButtonUpgrade_Little));
		g.Do("click Click_Upgrade");
		Assert.Equal(100, PM.Coins);
		// The upgrade shows the first upgrade object and grows the row from two slots to three,
		// with Pink already owned and equipped.
		Assert.True(Sofa1.m_FurnitureUpgrades[0].activeSelf);
		Assert.True(P.m_3Colors_Little.activeSelf && !P.m_2Colors_Little.activeSelf);
		Assert.Equal("Pink* owned equipped, Blue 100, Green 200x", Slots(P.m_ColorsDisplay3_Little));
		// Buying Blue spends the last 100 coins; after reopening and previewing Pink, the row
		// shows Blue owned and Pink still equipped.
		g.Do("click Click_Color01\nwait 1\n" + Sofa + "\nwait 1\nclick Click_Preview_Color00");
		Assert.Equal(0, PM.Coins);
		Assert.Equal(1, PM.FurnitureAdded);
		Assert.Equal("Pink* owned equipped, Blue owned, Green 200x", Slots(P.m_ColorsDisplay3_Little));
		g.Do("click Click_Cancel\nwait 1");
		Assert.Equal(Col(C.Pink), Sofa1.m_CurrentColor);
		// The reloaded game uses the full-size layout, where the upgraded piece has four slots, so
		// Red now shows as well.
		Game.AtMenu(true).Do("tap Sofa_1\nwait 1");
		Assert.True(Sofa1.IsUpgrade && Sofa1.m_FurnitureUpgrades[0].activeSelf);
		Assert.True(P.m_4Colors.activeSelf && !P.m_3Colors.activeSelf);
		Assert.Equal("Pink* owned equipped, Blue owned, Green 200x, Red 300x", Slots(P.m_ColorsDisplay4));
		// The icon state was captured while the upgrade panel was open and is only asserted here.
		Assert.True(coinsIcon);
	}

	/// <summary>
	/// Lit stars become "*" and others "-", followed by the cost; one lit star at a cost of 800
	/// gives "* - - 800".
	/// </summary>
	static string Stars(SafeUpgradePopup p) { return string.Join(" ", p.m_Stars.Select(x => x.spriteName == "icoStar_ON" ? "*" : "-")) + " " + p.m_CostLabel.text; }

	[Fact]
	public void SafeFillsToItsCapAndItsPopupUpgradesItToMaxed()
	{
		Game g = Game.Playing().Do("wait 21");
		SafeBehavior s = Game.Find("Safe").GetComponent<SafeBehavior>();
		SafeBubble b = Object.FindObjectOfType<SafeBubble>();
		// Early on, the safe bubble shows 1 coin on green with no maxed text.
		Assert.Equal("1 bubbleGreen ", b.m_Coin_Blue.text + " " + b.m_SpriteBG.spriteName + " " + b.m_Maxed.text);
		// After the safe tutorial, 60 more seconds fill the safe to its cap of 3, where the bubble
		// turns pink and shows the maxed text.
		Tuto(g, TID.Player_Interac_safe).Do("wait 60");
		Assert.Equal(3, s.CurrentCoin);
		Assert.Equal("3 bubblePink " + LocalizationManager.Instance.GetString("ID_Shop_Maxed"), b.m_Coin_Blue.text + " " + b.m_SpriteBG.spriteName + " " + b.m_Maxed.text);
		g.Do("tap Safe\nwait 1");
		Assert.Equal("- - - 300", Stars(Game.Open<SafeUpgradePopup>()));
		Assert.False(On(Game.Open<SafeUpgradePopup>().m_ButtonUpgrade));
		g.Do("click Click_OK\nwait 1");
		// 2600 coins covers all three upgrades: the first takes 300, leaving 2300, and the next
		// two take the rest, reaching 0 with all stars lit and the maxed panel shown.
		PM.Coins = 2600;
		g.Do("tap Safe\nwait 1\nclick Click_Upgrade");
		SafeUpgradePopup p = Game.Open<SafeUpgradePopup>();
		Assert.Equal("* - - 800", Stars(p));
		Assert.Equal(2300, PM.Coins);
		g.Do("click Click_Upgrade\nclick Click_Upgrade");
		Assert.True(p.m_Maxed.activeSelf && !p.m_Upgrade.activeSelf);
		Assert.StartsWith("* * *", Stars(p));
		Assert.Equal(0, PM.Coins);
		g.Do("click Click_OK\nwait 1");
		Assert.True(InputManager.Instance.DetectionEnable && CameraManager.Instance.bFollowInput);
		Game.AtMenu(true);
		// The safe's upgrade level of 3 survives the reload.
		Assert.Equal(3, PM.UpgradeSafe);
	}

	[Fact]
	public void CustomizationStepsThePartsOfHerSexAndOkSaves()
	{
		// Tapping Char1 opens customization and pauses the game.
		Game g = Game.AtMenu().Do("tap Char1\nwait 1");
		Assert.NotNull(Game.Open<CustomizationPopup>());
		Assert.True(GameplayManager.Instance.IsGamePaused);
		// For each part with n variants, Next goes from 0 to 1, Back returns to 0, Back again
		// wraps to n - 1 and Next wraps to 0; Hair, with 4 variants, passes F_Hair_1, F_Hair_0,
		// F_Hair_3, F_Hair_0.
		foreach ((string k, int n) in new[] { ("Hair", 4), ("Head", 4), ("Top", 5), ("Bottom", 5), ("Shoes", 5) })
			foreach ((string d, int i) in new[] { ("Next", 1), ("Back", 0), ("Back", n - 1), ("Next", 0) })
			{
				g.Do("click OnClick_" + k + "_" + d);
				Assert.Contains("F_" + k + "_" + i + " ", Worn("Char1"));
			}
		// One more Back leaves hair at variant 3, which OK saves; the HUD's m_char2_hair entry 3
		// and the reloaded character both show it.
		g.Do("click OnClick_Hair_Back\nclick OnClick_OK\nwait 1");
		Assert.False(GameplayManager.Instance.IsGamePaused);
		Assert.True(InputManager.Instance.DetectionEnable && CameraManager.Instance.bFollowInput);
		g.Do("click OnClick_Play\nwait 2");
		Assert.True(HUDWindow.Instance.m_char2_hair[3].activeSelf && !HUDWindow.Instance.m_char2_hair[0].activeSelf);
		Game.AtMenu(true);
		Assert.Contains("F_Hair_3 ", Worn("Char1"));
	}
}
