/*
 * Tests for the Wombat UI components run against a simulated Unity player loop. Engine.Clean
 * resets it before each test, and helpers build the camera and elements. Each test drives input by
 * setting touches and advancing frames with PlayerLoop, then checks the events raised, the timer
 * state, the stored preferences or the private fields. The screen-point assertions put world (0,0)
 * at screen (540,960) at 100 pixels per unit, so Tap(840,960) lands on world x 3.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class WombatFrameworkTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this reset runs before each test.
	/// </summary>
	public WombatFrameworkTests() { Engine.Clean(); }

	/// <summary>
	/// Reads a private instance field by reflection. A wrong name makes GetField return null, and
	/// the call then throws instead of returning a default.
	/// </summary>
	static T Field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
	}

	/// <summary>
	/// Holds one touch for exactly one frame, then clears the touches so that the next frame sees
	/// none.
	/// </summary>
	static void Touch(TouchPhase phase, float x, float y, float dy = 0)
	{
		PlayerLoop.SetTouches(new Touch { phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(0, dy) });
		PlayerLoop.Frame();
		PlayerLoop.SetTouches();
	}

	[Fact]
	public void TapReachesTheTopMostElementAndAnEmptyTapRaisesOnEmptyClick()
	{
		WombatManager manager = Engine.MainCamera().GetComponent<WombatManager>();
		WombatButton below = Engine.Element<WombatButton>("below", new Vector3(0, 0, 0), 2);
		// This button shares the first button's x and y but sits at z -1, nearer the camera, so
		// only it should get the tap.
		WombatButton above = Engine.Element<WombatButton>("above", new Vector3(0, 0, -1), 2);
		List<string> clicks = new List<string>();
		below.onClick += delegate { clicks.Add("below"); };
		above.onClick += delegate { clicks.Add("above"); };
		int empty = 0;
		manager.onEmptyClick += delegate { empty++; };
		PlayerLoop.Frame();

		PlayerLoop.Tap(540, 960);
		Assert.Equal(new[] { "above" }, clicks);
		Assert.Equal(0, empty);

		// The point (20,20) lies outside both two-unit colliders, so the tap goes to onEmptyClick
		// and adds no click.
		PlayerLoop.Tap(20, 20);
		Assert.Single(clicks);
		Assert.Equal(1, empty);
	}

	[Fact]
	public void TimerFiresItsCallbackOnceItsTimeHasPassed()
	{
		PlayerLoop.Frame();
		WombatUITimer timer = new WombatUITimer();
		int fired = 0;
		timer.Set(1f, delegate { fired++; });
		// These 25 frames stay under one second and the next 10 pass it, so the test needs a frame
		// step between 1/35 and 1/25 second.
		for (int i = 0; i < 25; i++) { PlayerLoop.Frame(); timer.Update(); }
		Assert.Equal(0, fired);
		Assert.True(timer.Active());
		for (int i = 0; i < 10; i++) { PlayerLoop.Frame(); timer.Update(); }
		Assert.Equal(1, fired);
		Assert.True(timer.Idle());
	}

	[Fact]
	public void ATimerSetAgainFromItsCallbackOrWithoutResetRunsAnew()
	{
		PlayerLoop.Frame();
		WombatUITimer timer = new WombatUITimer();
		int fired = 0;
		WombatUITimerCallback again = null;
		// The callback sets the same timer again until fired reaches 3, and 60 frames cover three
		// half-second runs.
		again = delegate { if (++fired < 3) timer.Set(0.5f, again); };
		timer.Set(0.5f, again);
		for (int i = 0; i < 60; i++) { PlayerLoop.Frame(); timer.Update(); }
		Assert.Equal(3, fired);

		for (int run = 0; run < 2; run++) {
			timer.Set(1f);
			PlayerLoop.Run(0.6f);
			// Past reports the crossed time only once per Set. The second loop turn shows that Set
			// restarts a timer that was never reset.
			Assert.True(timer.Past(0.5f));
			Assert.False(timer.Past(0.5f));
		}
	}

	[Fact]
	public void ADestroyedButtonOrCheckBoxNoLongerTakesTheManagersClicks()
	{
		WombatManager manager = Engine.MainCamera().GetComponent<WombatManager>();
		WombatButton button = Engine.Element<WombatButton>("button", new Vector3(-3, 0, 0), 2);
		GameObject box = new GameObject("checkbox");
		// Unity holds back Awake on an inactive object, so the checkbox sees its status child and
		// target only once SetActive(true) runs.
		box.SetActive(false);
		box.transform.position = new Vector3(3, 0, 0);
		box.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
		GameObject status = new GameObject("status");
		status.transform.parent = box.transform;
		status.AddComponent<SpriteRenderer>();
		status.AddComponent<WombatElement>();
		box.AddComponent<WombatCheckBox>().playerPrefsTarget = "sound";
		box.SetActive(true);
		PlayerLoop.Frame();
		PlayerLoop.Tap(840, 960);
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));

		UnityEngine.Object.Destroy(button.gameObject);
		UnityEngine.Object.Destroy(box);
		PlayerLoop.Frame();
		int empty = 0;
		manager.onEmptyClick += delegate { empty++; };
		PlayerLoop.Tap(840, 960);
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.Equal(1, empty);
		// A null private onClick shows that both destroyed elements left the manager's event.
		Assert.Null(Field<Delegate>(manager, "onClick"));
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheUIManagerRaisesTouchDownAndMovesInWorldAndScreenPoints()
	{
		WombatUIManager ui = Engine.MainCamera().gameObject.AddComponent<WombatUIManager>();
		int down = 0;
		WombatUIInputEvent moved = null;
		ui.touchDownEvent += delegate { down++; };
		ui.touchMoveEvent += delegate(object sender, EventArgs e) { moved = (WombatUIInputEvent)e; };
		Touch(TouchPhase.Began, 540, 960);
		Assert.Equal(1, down);
		Touch(TouchPhase.Moved, 640, 1160, 200);
		Assert.Equal(1f, moved.position.x, 3);
		Assert.Equal(2f, moved.position.y, 3);
		// The world point (1,2) comes from (640-540)/100 and (1160-960)/100, while screenPosition
		// keeps the raw pixels.
		Assert.Equal(new Vector3(640, 1160, 0), moved.screenPosition);
		Touch(TouchPhase.Ended, 640, 1160);

		Rect r = ui.ScreenRect(new Rect(1, 2, 3, 4));
		// The y comes out as 960-200 = 760, so y is measured downward, and the size scales by 100
		// to 300 by 400.
		Assert.Equal(new[] { 640f, 760f, 300f, 400f }, new[] { r.x, r.y, r.width, r.height });
	}

	[Fact]
	public void AScrollViewScrollsByDragsOverItsOwnArea()
	{
		Engine.MainCamera().gameObject.AddComponent<WombatUIManager>();
		WombatUIScrollView view = new GameObject("scroll").AddComponent<WombatUIScrollView>();
		view.location = new Rect(0, 0, 540, 480);
		PlayerLoop.Frame();
		view.BuildUI();
		// This touch lies inside the view's location, while the later one at y 700 lies outside it
		// and leaves the scroll unchanged.
		Touch(TouchPhase.Began, 270, 1700);
		Touch(TouchPhase.Moved, 270, 1750, 50);
		Touch(TouchPhase.Ended, 270, 1750);
		Assert.Equal(300f, Field<Vector2>(view, "scrollPosition").y, 3);

		Touch(TouchPhase.Began, 270, 700);
		Touch(TouchPhase.Moved, 270, 750, 50);
		Touch(TouchPhase.Ended, 270, 750);
		Assert.Equal(300f, Field<Vector2>(view, "scrollPosition").y, 3);
	}

	[Fact]
	public void EnqueueSpacesItsItemsByTheQueueInterval()
	{
		PlayerLoop.Frame();
		WombatEnqueue queue = new GameObject("queue").AddComponent<WombatEnqueue>();
		queue.RequireQueue("q", 0.5f);
		List<float> ran = new List<float>();
		for (int i = 0; i < 3; i++) queue.Add("q", null, delegate { ran.Add(Time.time); });
		PlayerLoop.Run(2f);
		Assert.Equal(3, ran.Count);
		// The bounds allow for frame steps, since the items run on frames spaced about 0.5 seconds
		// apart.
		Assert.InRange(ran[1] - ran[0], 0.49f, 0.6f);
		Assert.InRange(ran[2] - ran[1], 0.49f, 0.6f);
		Assert.Equal(0, queue.ItemsWaiting("q"));
	}

	[Fact]
	public void SlideOutRaisesBeforeShowThenOnShowOnArrivalAndCloses()
	{
		Engine.MainCamera();
		WombatSlideOut slide = Engine.Element<WombatSlideOut>("slide", new Vector3(0, 5, 0), 2);
		PlayerLoop.Frame();
		List<string> events = new List<string>();
		slide.beforeShow += delegate { events.Add("before"); };
		slide.onShow += delegate { events.Add("show"); };
		slide.onClose += delegate { events.Add("close"); };
		// The slide-out begins away from its placed y of 5 and only reaches it once it is shown.
		Assert.NotEqual(5f, slide.transform.position.y);

		slide.Show();
		Assert.Equal(new[] { "before" }, events);
		PlayerLoop.Run(1f);
		Assert.Equal(new[] { "before", "show" }, events);
		Assert.Equal(5f, slide.transform.position.y, 3);

		slide.Close();
		// The second Close must not raise onClose again, since the list holds "close" only once.
		slide.Close();
		PlayerLoop.Run(1f);
		Assert.Equal(new[] { "before", "show", "close" }, events);
		Assert.NotEqual(5f, slide.transform.position.y);
	}
}
