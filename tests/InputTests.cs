/*
 * Checks touch input through the game: a path drawn from a resident, which the resident walks
 * while its trail spline shrinks; the trail colour and need arrow when a path ends on the wanted
 * piece; input that is ignored under a held button, disabled detection, a pausing popup or the end
 * of a game; which popups switch listening off and on again; the camera's intro, follow and pan;
 * and a Player walking a SplineTrailRenderer. Near compares positions on x and z only, with 0.1 as
 * the default tolerance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InputTests
{
	static CharacterBehavior Char(int i) { return Game.Find("Char" + i).GetComponent<CharacterBehavior>(); }
	static Vector3 Cam() { return Object.FindObjectOfType<CameraManager>().transform.position; }
	static bool Sound(string s) { return Fabric.EventManager.Instance.IsEventActive(s, null); }
	static void Near(float x, float z, Vector3 v, float d = 0.1f) { Assert.True(Mathf.Abs(v.x - x) < d && Mathf.Abs(v.z - z) < d, v.ToString()); }
	static void Quit(Game g) { while (Game.Top() is TutorialPopup) g.Do("click Click_Quit\nwait 1"); }
	/// <summary>
	/// Input detection and the camera's following of input are expected to switch on and off
	/// together.
	/// </summary>
	static void Listening(bool on) { Assert.Equal(on, InputManager.Instance.DetectionEnable); Assert.Equal(on, CameraManager.Instance.bFollowInput); }

	[Fact]
	public void DrawnPathIsWalkedPointByPointAsTheTrailShortens()
	{
		Game g = Game.Playing();
		CharacterBehavior c = Char(0);
		var k = c.oTrailRenderer.spline.knots;
		g.Do("drag Char0 -40 0");
		Assert.True(Sound("ui_pl_char_pickup") && Sound("ui_pl_char_drop"));
		// The trail has one knot more than the path has points; path point i sits at knot i + 1.
		Assert.True(c.Path.Count > 5 && k.Count == c.Path.Count + 1);
		for (int i = 0; i < c.Path.Count; i++) Assert.Equal(c.Path[i], k[i + 1].position);
		Vector3 cam = Cam();
		Assert.True(cam.x < -10, "the camera followed the trail's head");
		int n = c.Path.Count;
		Vector3 end = c.Path[n - 1];
		g.Do("wait 0.5");
		// Walking removes reached points from the path and knots from the trail together, keeping
		// the offset of one.
		Assert.True(c.Path.Count < n && k.Count == c.Path.Count + 1);
		g.Do("wait 3");
		Assert.Equal(CharacterBehavior.States.idle, c.CurrentState);
		Near(end.x, end.z, c.transform.position);
		Assert.Single(k);
		// Once the drawing ended the camera stayed put while the resident walked.
		Assert.Equal(cam, Cam());
	}

	[Fact]
	public void PathEndingOnTheWantedPieceTurnsTheArrowGreen()
	{
		Game g = Game.Playing().Do("tap Sofa_1\nwait 1");
		Quit(g);
		g.Do("click Click_Color00\nwait 1\ntap Sofa_1");
		Assert.IsType<HUDWindow>(Game.Top());
		// Chooses whichever resident wants a piece opened.
		CharacterBehavior c = Char(0).m_FurnitureToOpen != null ? Char(0) : Char(1);
		Material m = c.oTrailRenderer.GetComponent<MeshRenderer>().material;
		g.Do("drag " + c.name + " Sofa_1");
		// Exactly one need bubble has turned its arrow green.
		UISprite arrow = Engine.Objects.Select(o => o.GetComponent<NeedBubble>()).Single(b => b != null && b.m_IcoArrowSprite.spriteName == "icoArrowGreen").m_IcoArrowSprite;
		Assert.Equal(new Color(0.56f, 0.8f, 0.19f, 1), m.color);
		// Redrawing the path to end elsewhere turns the trail blue and puts the big arrow back.
		g.Do("drag " + c.name + " -22 12 -18 8");
		Assert.Equal("icoArrow_Big", arrow.spriteName);
		Assert.Equal(Color.blue, m.color);
	}

	[Fact]
	public void NothingIsDrawnWhileAButtonIsHeldOrDetectionIsOff()
	{
		Game g = Game.Playing();
		GameObject b = Game.Open<HUDWindow>().GetComponentsInChildren<MenuButton>().First().gameObject;
		// While the HUD button is held the drag draws nothing; the tap then opens the colour
		// picker, so the second drag is ignored too and Char0 stays at (-5, 0).
		b.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		g.Do("drag Char0 -30 0");
		b.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		g.Do("tap Sofa_1\nwait 1\ndrag Char0 -30 0\nwait 1");
		Assert.False(Sound("ui_pl_char_pickup"));
		Near(-5, 0, Char(0).transform.position);
	}

	[Fact]
	public void TheGameEndingEndsTheTouchInProgress()
	{
		Game g = Game.Playing();
		Camera cam = Object.FindObjectOfType<CameraManager>().camera;
		// Drives the raw mouse: press at the resident, then move left while it is still held.
		UnityEngine.Input.SetMouse(cam.WorldToScreenPoint(new Vector3(-5, 0, 0)), true);
		g.Do("wait 0.1");
		UnityEngine.Input.SetMouse(cam.WorldToScreenPoint(new Vector3(-15, 0, 0)), true);
		g.Do("wait 0.1");
		// Quitting mid-drag clears the moving character at once.
		GameplayManager.Instance.QuitGame();
		Assert.Null(Pathfinder.Instance.CharacterMoving);
		UnityEngine.Input.SetMouse(cam.WorldToScreenPoint(new Vector3(-30, 0, 0)), true);
		g.Do("wait 0.1");
		UnityEngine.Input.SetMouse(cam.WorldToScreenPoint(new Vector3(-30, 0, 0)), false);
		g.Do("wait 2");
		Assert.True(Sound("ui_pl_char_drop"));
		// After the quit, the later drag to -30 and release only drop the resident, which stays
		// right of x = -10.
		Assert.True(Char(0).transform.position.x > -10, Char(0).transform.position.ToString());
	}

	[Fact]
	public void APopupThatPausesTheGameTakesTheTouchesBeneathIt()
	{
		// Under the pause popup the tap, the drag and the HUD's Win button all miss, and the click
		// is logged as a "?" line.
		Game g = Game.Playing().Do("click OnClick_Pause\nwait 1\ntap Sofa_1\nwait 1\ndrag Char0 -30 0\nwait 2\nclick OnClick_Win");
		Assert.IsType<PausePopup>(Game.Top());
		Assert.Contains("? no OnClick_Win button in the top window", g.Log);
		Assert.False(Sound("ui_pl_char_pickup"));
		Near(-5, 0, Char(0).transform.position);
		Quit(g.Do("click OnClick_Resume\nwait 1\ntap Sofa_1\nwait 1"));
		Assert.IsType<ColorPickerWindow>(Game.Top());
	}

	[Fact]
	public void TapsOpenThePopupsThatTurnInputBackOn()
	{
		Game g = Game.Playing().Do("tap Sofa_1\nwait 1");
		Quit(g);
		Assert.IsType<ColorPickerWindow>(Game.Top());
		Listening(false);
		// The colour picker turns listening off and moves the camera to (-25, 15).
		Near(-25, 15, Cam());
		g.Do("click Click_Cancel\nwait 20");
		Quit(g);
		g.Do("tap Safe\nwait 1");
		Assert.IsType<SafeUpgradePopup>(Game.Top());
		// Tapping the safe opens its upgrade popup and moves the camera to (38, 0).
		Near(38, 0, Cam());
		g.Do("click Click_OK\nwait 1\ntap Char0\nwait 1");
		Assert.IsType<HUDWindow>(Game.Top());
		Listening(true);

		// A fresh game: at the menu, tapping a resident opens customisation, which pauses the
		// game.
		g = Game.AtMenu().Do("tap Char1\nwait 1");
		Assert.IsType<CustomizationPopup>(Game.Top());
		Listening(false);
		Assert.True(GameplayManager.Instance.IsGamePaused);
		g.Do("click OnClick_OK\nwait 1");
		Listening(true);
	}

	[Fact]
	public void CameraIntroFollowPanAndDrag()
	{
		Game g = new Game();
		// Waits up to ten seconds for the camera to exist and to have moved back past z = -1.
		for (int i = 0; i < 100 && (Object.FindObjectOfType<CameraManager>() == null || Cam().z > -1); i++) g.Do("wait 0.1");
		Assert.True(Cam().z < -18, "the intro starts 20 units back");
		g.Do("wait 1.5");
		Near(0, 0, Cam(), 0.001f);
		Quit(g);
		g.Do("click OnClick_Play\nwait 2");
		Quit(g);
		// Dragging from (0, 0) to (20, 10) pans the camera the opposite way, to (-20, -10).
		g.Do("drag 0 0 20 10");
		Near(-20, -10, Cam());
	}

	[Fact]
	public void PlayerWalksItsTrailAndKeepsWhatLiesAhead()
	{
		Game g = Game.AtMenu();
		SplineTrailRenderer t = ((GameObject)Object.Instantiate(Resources.Load("Gameplay/TrailRenderer/TrailRenderer"))).GetComponent<SplineTrailRenderer>();
		// Moves the trail one unit every 0.03 s through x = 0 … 30; 11 knots remain afterwards.
		for (int x = 0; x <= 30; x++) { t.transform.position = new Vector3(x, 0, 50); g.Do("wait 0.03"); }
		Assert.Equal(11, t.spline.knots.Count);
		float x0 = t.spline.knots[0].position.x;
		// The trail is straight along x, so its length is 30 - x0, the point 5 along is x0 + 5,
		// and the tangent there is +x.
		Assert.Equal(30 - x0, t.spline.Length(), 3);
		Near(x0 + 5, 50, t.spline.FindPositionFromDistance(5), 0.001f);
		Near(1, 0, t.spline.FindTangentFromDistance(5), 0.001f);
		GameObject o = new GameObject("Player");
		Animation a = o.AddComponent<Animation>();
		a.AddClip(new AnimationClip { length = 1 }, "Walk");
		a.AddClip(new AnimationClip { length = 1 }, "Idle");
		Player p = o.AddComponent<Player>();
		p.speed = 10;
		p.trailReference = t;
		p.anim = a;
		// At speed 10, after a second the player is near x = 10 on the trail's line z = 50, facing
		// +x and playing Walk.
		g.Do("wait 1");
		Near(10, 50, o.transform.position, 0.5f);
		Near(1, 0, o.transform.forward, 0.001f);
		Assert.True(a.IsPlaying("Walk"));
		// Knots behind the player are dropped: the first is at or behind it, the second ahead.
		Assert.True(t.spline.knots[0].position.x <= o.transform.position.x && t.spline.knots[1].position.x > o.transform.position.x - 0.5f);
		g.Do("wait 3");
		// The player stops at the trail's end, within 0.01 of x = 29.9, and switches to Idle.
		Near(29.9f, 50, o.transform.position, 0.01f);
		Assert.True(a.IsPlaying("Idle"));
	}
}
