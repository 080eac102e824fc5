/*
 * Drives the running game through Game's typed commands and inspects scene objects to check small
 * components at work: a MenuButton's sprite, colour and scale through hover, press and release, a
 * disabled button that ignores presses, the reward bubble paying a resident, and assorted scene
 * pieces such as a spinner, sort layers, furniture colours and a credits scroll. Button states are
 * driven by sending OnHover and OnPress messages straight to the button's GameObject. Sounds are
 * checked by asking Fabric's EventManager whether an event is active. Tuts wraps most commands
 * because a tutorial popup can open on top and would otherwise catch the next click.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using C = ColorManager.COLORS;
using S = FabricManagerID.SoundEvent;

public class ComponentTests
{
	/// <summary>
	/// Keeps clicking Click_Quit, with a one-second wait each time, while a tutorial popup is top
	/// of the window stack, then returns the same game so it can wrap a Do call.
	/// </summary>
	static Game Tuts(Game g) { while (Game.Top() is TutorialPopup) g.Do("click Click_Quit\nwait 1"); return g; }
	/// <summary>
	/// Compares rotations by where they send the up and forward axes, to within 0.001 units, so q
	/// and -q, which are the same rotation, count as equal where a component-wise compare would
	/// not.
	/// </summary>
	static bool Same(Quaternion a, Quaternion b) { return Vector3.Distance(a * Vector3.up, b * Vector3.up) < 1e-3f && Vector3.Distance(a * Vector3.forward, b * Vector3.forward) < 1e-3f; }
	static bool Played(S e) { return Fabric.EventManager.Instance.IsEventActive(e.ToString(), null); }
	/// <summary>
	/// Checks the first widget's sprite name, tint and scale; the scale is uniform on x and y, with
	/// z left at 1.
	/// </summary>
	static void Look(MenuButton b, string sprite, Color c, float scale)
	{
		UISprite s = b.m_Widgets[0].m_Sprite;
		Assert.Equal(sprite, s.spriteName);
		Assert.Equal(c, s.color);
		Assert.Equal(new Vector3(scale, scale, 1), s.transform.localScale);
	}

	[Fact]
	public void ButtonLooksFollowHoverAndPressAndReleaseSendsItsActionAndSound()
	{
		// Under this screen setting the button starts at scale 1.25, and every later scale in this
		// test is a multiple of that.
		Game g = new Game(screen: "1280 720 320").Do("wait 5");
		Tuts(g);
		// as the scene author would: sprites, a hover look and click sounds on the Sounds button
		MenuButton p = ((GameObject)Resources.Load("Windows/OptionPopup")).GetComponentsInChildren<MenuButton>(true).First(x => x.name == "Btn_Click_Sounds");
		MenuButton.WidgetDelegate w = p.m_Widgets[0];
		w.m_Sprite.spriteName = "btn";
		w.m_HoverSprite = "btnOver";
		w.m_PressedSprite = "btnDown";
		w.m_HoverColor = Color.blue;
		w.m_HoverScale = new Vector2(1.2f, 1.2f);
		// The two sounds are keyed by mouse event, so an enabled button's release should play only
		// the Click_Normal one.
		p.m_SoundsOnClick.Add(new MenuButton.SoundDelegate { m_MouseEvent = MenuButton.MouseEvent.Click_Normal, m_SoundEvent = S.ui_pl_buy });
		p.m_SoundsOnClick.Add(new MenuButton.SoundDelegate { m_MouseEvent = MenuButton.MouseEvent.Click_Disabled, m_SoundEvent = S.ui_pl_upgrade });
		g.Do("click OnClick_Option\nwait 1");
		// Searches the opened popup's instance, not the prefab p that was edited above.
		MenuButton b = Game.Open<OptionPopup>().GetComponentsInChildren<MenuButton>().First(x => x.name == "Btn_Click_Sounds");
		// the little device's layout made the button 1.25 before it started: states scale from there
		Look(b, "btn", Color.white, 1.25f);
		b.gameObject.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
		// Hover scale is the starting scale times the hover scale: 1.25 × 1.2 = 1.5.
		Look(b, "btnOver", Color.blue, 1.5f);
		b.gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		// The pressed scale of 1.125 is 1.25 × 0.9; neither it nor the 0.7 grey was set above.
		Look(b, "btnDown", new Color(0.7f, 0.7f, 0.7f), 1.125f);
		// A held press takes hot control, which the input tests show stops path drawing while it
		// is held.
		Assert.True(Singleton<InputManager>.Instance.m_HotControl);
		// Sounds are still on while the button is held, so the action waits for the release.
		Assert.True(Singleton<ProgressionManager>.Instance.Sounds_ON);
		b.gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		Look(b, "btn", Color.white, 1.25f);
		Assert.False(Singleton<InputManager>.Instance.m_HotControl);
		Assert.True(Played(S.ui_pl_buy));
		Assert.False(Played(S.ui_pl_upgrade));
		// The release ran the action, turning sounds off, and played only the Click_Normal sound.
		Assert.False(Singleton<ProgressionManager>.Instance.Sounds_ON);
	}

	[Fact]
	public void DisabledButtonTakesNoPressAndComesBackWhenEnabled()
	{
		// The Help popup opens on its first page, where Back is disabled: its collider is off and
		// its target is tinted half grey at half alpha.
		Game g = Game.AtMenu().Do("click OnClick_Help\nwait 1");
		HelpPopup h = Game.Open<HelpPopup>();
		MenuButton back = h.m_Button_Back;
		Assert.False(back.collider.enabled);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), back.m_Widgets[0].m_Target.color);
		g.Do("click Click_Back");
		// A click on a disabled button is reported as a "?" line in the log rather than failing
		// the run.
		Assert.Contains("? Click_Back is disabled", g.Log);
		// a press that starts on the disabled button sends nothing, even released once enabled
		back.gameObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Assert.False(Singleton<InputManager>.Instance.m_HotControl);
		g.Do("click Click_Next\nwait 0.5");
		// Next moves to page 2 of 6 and enables Back again.
		Assert.Equal("2 / 6", h.m_Pos.text);
		Assert.True(back.collider.enabled);
		Assert.Equal(Color.white, back.m_Widgets[0].m_Target.color);
		back.gameObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		// The release of a press that began while disabled still leaves the page unchanged.
		Assert.Equal("2 / 6", h.m_Pos.text);
		g.Do("click Click_Back\nwait 0.5");
		Assert.Equal("1 / 6", h.m_Pos.text);
	}

	[Fact]
	public void TappingTheRewardBubblePaysItsResidentWithACoinEffect()
	{
		// Buys the sofa's first colour and drags resident Char0 onto the sofa; eight seconds later
		// the resident's HUD alert is showing.
		Game g = Tuts(Game.Playing().Do("tap Sofa_1\nwait 1"));
		Tuts(g.Do("click Click_Color00\nwait 1"));
		Tuts(g.Do("drag Char0 Sofa_1\nwait 8"));
		GameObject alert = Game.Open<HUDWindow>().m_HUDCharDisplays[0].m_AlertIcon;
		Assert.True(alert.activeSelf);
		// the arrow over the sofa swings 1 + 10 sin(5 t) along up
		Transform arrow = Engine.Objects.First(o => o.name == "Arrow" && o.activeInHierarchy).transform;
		// Expected height at the current Time.time, compared to 3 decimals; for example, where
		// sin(5t) = 0.5 the arrow sits at 1 + 5 = 6.
		Assert.Equal(1 + 10 * Mathf.Sin(Time.time * 5), arrow.localPosition.y, 3);
		// Another trip to the sofa clears the alert, and six more seconds bring it back.
		Tuts(g.Do("drag Char0 -10 0 Sofa_1\nwait 3"));
		Assert.False(alert.activeSelf);
		Tuts(g.Do("wait 6"));
		Assert.True(alert.activeSelf);
		Quaternion r0 = Game.Find("Char0").transform.rotation;
		g.Do("click Tap");
		// Coins start at 0 and the sofa's colour cost nothing, so one tap pays exactly 6.
		Assert.Equal(6, Singleton<ProgressionManager>.Instance.Coins);
		Assert.False(alert.activeSelf);
		GameObject fx = Game.Find("fxCollect_Coin(Clone)");
		Assert.Equal("+6", fx.GetComponent<fxCoin>().coinLabels.text);
		Assert.Equal("Char0", fx.transform.parent.name);
		// it faced the camera when it appeared, then turns with its resident
		Assert.True(Same(fx.transform.localRotation, Quaternion.Inverse(r0) * Game.Find("WorldCamera").transform.rotation));
	}

	[Fact]
	public void SmallComponentsDoTheirJobWhereTheScenesHoldThem()
	{
		Game g = new Game();
		// Set to -1 first, so reading 60 later shows that the game set the frame rate itself.
		Application.targetFrameRate = -1;
		g.Do("wait 1");
		Assert.Equal("logoNordatia", Game.Find("Logo").GetComponent<fixSprite>().m_SpriteRenderer.sprite.name);
		Transform spin = Game.Find("Spinner").transform;
		Quaternion q = spin.localRotation;
		g.Do("wait 0.5");
		// The spinner turns 90° about z in 0.5 s, which is 180° a second.
		Assert.True(Same(q * Quaternion.Euler(0, 0, 90), spin.localRotation));
		Tuts(g.Do("wait 4"));
		Assert.Equal(60, Application.targetFrameRate);
		SpriteRenderer cloud = Game.Find("oCloudList0").GetComponent<SpriteRenderer>();
		Assert.Equal("Clouds", cloud.sortingLayerName);
		Assert.Equal(1, cloud.sortingOrder);
		Assert.Equal(2450, Game.Find("House").renderer.sharedMaterial.renderQueue);
		PurchaseTileUtilities tile = Game.Find("Sofa_1").GetComponentsInChildren<PurchaseTileUtilities>()[0];
		// The purchase tile's corners and side bars are squeezed to 0.75 on x, while its up/down
		// bars keep scale one.
		Assert.Equal(new Vector3(0.75f, 1, 1), tile.m_DrvCorners[0].transform.localScale);
		Assert.Equal(new Vector3(0.75f, 1, 1), tile.m_SideBars[1].transform.localScale);
		Assert.Equal(Vector3.one, tile.m_UpDnBars[0].transform.localScale);
		GameObject model = Game.Find("Char0").GetComponentsInChildren<SoundAnimPlayer>()[0].gameObject;
		ColorManager cm = ColorManager.Instance;
		Assert.Equal(cm.GetColor(C.Pink), Game.Find("Sofa_1").GetComponent<FurnitureBehavior>().m_CurrentColor);
		// With cyan removed from the colour table, GetColor falls back to magenta.
		cm.m_ColorDatas.RemoveAll(d => d.m_ColorID == C.Cyan);
		Assert.Equal(Color.magenta, cm.GetColor(C.Cyan));
		// no code calls these two: an animation event would, as here
		GameObject sign = Game.Find("Sign");
		// RequireReceiver makes the call fail if no component on the object has the method.
		sign.SendMessage("LookAtCamera", SendMessageOptions.RequireReceiver);
		Assert.True(Same(Game.Find("WorldCamera").transform.rotation, sign.transform.rotation));
		model.SendMessage("StepSounds", SendMessageOptions.RequireReceiver);
		Assert.True(Fabric.EventManager.Instance.IsEventActive("mi_pl_footsteps", model));
		g.Do("click OnClick_Option\nwait 1");
		Assert.Equal("icoPC", Game.Find("PC").GetComponent<UISprite>().spriteName);
		g.Do("click OnClick_Credits\nwait 1");
		Transform thanks = Game.Find("Thanks").transform;
		float y = thanks.localPosition.y;
		g.Do("wait 2");
		// The credits text rises 40 units in 2 s, which is 20 a second, compared to 2 decimals.
		Assert.Equal(y + 40, thanks.localPosition.y, 2);
		SpecialAnimWindow m = Game.Open<MainMenuWindow>();
		m.m_Anims[0].Play(m.m_AnimsOut[0]);
		Assert.True(m.m_Anims[0].IsPlaying(m.m_AnimsOut[0].name));
		// Playing a null clip leaves the second animation stopped.
		m.m_Anims[1].Play((AnimationClip)null);
		Assert.False(m.m_Anims[1].isPlaying);
	}
}
