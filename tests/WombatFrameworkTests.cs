using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WombatFrameworkTests
{
	public WombatFrameworkTests() { Engine.Clean(); }

	[Fact]
	public void TapReachesTheTopMostElementAndAnEmptyTapRaisesOnEmptyClick()
	{
		WombatManager manager = Engine.MainCamera().GetComponent<WombatManager>();
		WombatButton below = Engine.Element<WombatButton>("below", new Vector3(0, 0, 0), 2);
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
		for (int i = 0; i < 25; i++) { PlayerLoop.Frame(); timer.Update(); }
		Assert.Equal(0, fired);
		Assert.True(timer.Active());
		for (int i = 0; i < 10; i++) { PlayerLoop.Frame(); timer.Update(); }
		Assert.Equal(1, fired);
		Assert.True(timer.Idle());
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
		Assert.NotEqual(5f, slide.transform.position.y);

		slide.Show();
		Assert.Equal(new[] { "before" }, events);
		PlayerLoop.Run(1f);
		Assert.Equal(new[] { "before", "show" }, events);
		Assert.Equal(5f, slide.transform.position.y, 3);

		slide.Close();
		slide.Close();
		PlayerLoop.Run(1f);
		Assert.Equal(new[] { "before", "show", "close" }, events);
		Assert.NotEqual(5f, slide.transform.position.y);
	}
}
