/*
 * Plays whole-game scenarios through the frame loop and checks what the player would see. A test
 * starts a game scene, or for one test the menu, and usually taps the instructions OK button. It
 * then advances time with PlayerLoop.Run or single frames and asserts on named objects, TextMesh
 * labels, PlayerPrefs values and the game services manager. OnScreen projects a renderer's bounds
 * centre through the main camera, Drag feeds a held mouse over three frames, and Defeat ends the
 * game. Most tests finish by requiring that PlayerLoop recorded no errors.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AroundTests
{
	/// <summary>
	/// Only y is tested, strictly inside 0..Screen.height, so an object off to one side still
	/// counts as on screen.
	/// </summary>
	static bool OnScreen(string path)
	{
		float y = Camera.main.WorldToScreenPoint(GameScene.Find(path).GetComponent<Renderer>().bounds.center).y;
		return y > 0 && y < Screen.height;
	}

	/// <summary>
	/// Press at fromY, held move to toY, release at toY, one frame each, so the game sees down,
	/// drag and up at one x.
	/// </summary>
	static void Drag(float x, float fromY, float toY)
	{
		PlayerLoop.SetMouse(new Vector2(x, fromY), true);
		PlayerLoop.Frame();
		PlayerLoop.SetMouse(new Vector2(x, toY), true);
		PlayerLoop.Frame();
		PlayerLoop.SetMouse(new Vector2(x, toY), false);
		PlayerLoop.Frame();
	}

	static void Defeat(EDGame game)
	{
		// Damage far beyond any health, then five seconds of frames before the game-over buttons
		// are used.
		game.DungeonMasterUnit().DealDamage(100000, ED_ACTOR_DEATH_SOURCES.Actor);
		PlayerLoop.Run(5f);
	}

	const string BuildHint = "Game/Bedrock(Clone)/HintBubble(Clone)";

	[Fact]
	public void AHintShowsOverTheBedrockIsCountedAndATapDismissesIt()
	{
		GameScene.Start();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		PlayerLoop.Run(6f);
		Assert.Equal("Tap to construct a new\ndungeon floor", GameScene.Text(BuildHint + "/label-text"));
		Assert.Equal(1, PlayerPrefs.GetInt(EDHintManager.ID_BUILD_FLOOR));
		GameScene.Tap(BuildHint + "/background");
		PlayerLoop.Run(1f);
		Assert.Null(GameObject.Find(BuildHint));
		// Dismissing is expected to set the stored count straight to 5, not add one, and the tap
		// must not also open the construct-floor panel.
		Assert.Equal(5, PlayerPrefs.GetInt(EDHintManager.ID_BUILD_FLOOR));
		Assert.Null(GameObject.Find("Main Camera/UI/construct-floor"));
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void AHintComesBackAtIntervalsUntilItsLimitAndNotWhenHintsAreOff()
	{
		EDGame game = GameScene.Start();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		EDHintManager hints = game.GetHintManager();
		PlayerLoop.Run(6f);
		Assert.Equal(1, PlayerPrefs.GetInt(EDHintManager.ID_BUILD_FLOOR));
		// One interval raises the count from 1 to 2, and four more are expected to reach
		// deactivateLimit, after which CanShow refuses the hint.
		PlayerLoop.Run(hints.showRandomInterval);
		Assert.Equal(2, PlayerPrefs.GetInt(EDHintManager.ID_BUILD_FLOOR));
		PlayerLoop.Run(hints.showRandomInterval * 4);
		Assert.Equal(hints.deactivateLimit, PlayerPrefs.GetInt(EDHintManager.ID_BUILD_FLOOR));
		Assert.False(hints.CanShow(EDHintManager.ID_BUILD_FLOOR));

		// The hints preference gates ShowRandom: 0 makes it return false, and 1 returns true even
		// with the build-floor hint at its limit.
		PlayerPrefs.SetInt("hints", 0);
		Assert.False(hints.ShowRandom());
		PlayerPrefs.SetInt("hints", 1);
		Assert.True(hints.ShowRandom());
	}

	[Fact]
	public void ANotificationSlidesOutAndAChatBubbleShowsOverItsActor()
	{
		EDGame game = GameScene.Start();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		string notify = "Main Camera/UI/controlbar/notify";
		PlayerLoop.Run(3f);
		Assert.False(OnScreen(notify));
		game.Notify("Hello", "keeper");
		// The first message with its sub-line shows at 1 s and is still up at 4 s. At 5.5 s the
		// second, which has no sub-line, is in the big label, and by 9.5 s the bar is off screen.
		game.Notify("Next");
		PlayerLoop.Run(1f);
		Assert.True(OnScreen(notify));
		Assert.Equal("Hello", GameScene.Text(notify + "/label-main"));
		Assert.Equal("keeper", GameScene.Text(notify + "/label-sub"));
		PlayerLoop.Run(3f);
		Assert.Equal("Hello", GameScene.Text(notify + "/label-main"));
		PlayerLoop.Run(1.5f);
		Assert.Equal("Next", GameScene.Text(notify + "/label-main-big"));
		PlayerLoop.Run(4f);
		Assert.False(OnScreen(notify));

		EDActorBase dm = game.DungeonMasterUnit();
		game.ChatManagerRequestBubble(dm, "Welcome to my lair");
		EDUIChatBubble bubble = dm.gameObject.GetComponentsInChildren<EDUIChatBubble>()[0];
		Assert.Equal("Welcome to my la", bubble.gameObject.GetComponentsInChildren<TextMesh>()[0].text.Substring(0, 16));
		PlayerLoop.Run(6f);
		// The == comparison, not Assert.Null, is what sees a destroyed object as null.
		Assert.True(bubble == null);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void AnUrgentNotificationGoesInFrontOfTheQueue()
	{
		EDGame game = GameScene.Start();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		string label = "Main Camera/UI/controlbar/notify/label-main-big";
		game.Notify("first");
		game.Notify("second");
		// The urgent message shows on the next frame. Each message then holds the label about five
		// seconds: first after 5.1 s, second 5 s later.
		game.Notify("urgent", "", true);
		PlayerLoop.Frame();
		Assert.Equal("urgent", GameScene.Text(label));
		PlayerLoop.Run(5.1f);
		Assert.Equal("first", GameScene.Text(label));
		PlayerLoop.Run(5f);
		Assert.Equal("second", GameScene.Text(label));
	}

	[Fact]
	public void ASecondChatBubbleWithinTheTimeLimitOnlyShowsWhenForced()
	{
		EDGame game = GameScene.Start();
		EDActorBase dm = game.DungeonMasterUnit();
		game.ChatManagerRequestBubble(dm, "One");
		game.ChatManagerRequestBubble(dm, "Two");
		Assert.Single(dm.gameObject.GetComponentsInChildren<EDUIChatBubble>());
		// No frames pass between requests, so the second falls inside the limit and is dropped;
		// the forced third adds a bubble.
		game.ChatManagerRequestBubble(dm, "Three", true);
		Assert.Equal(2, dm.gameObject.GetComponentsInChildren<EDUIChatBubble>().Length);
	}

	[Fact]
	public void DraggingScrollsTheDungeonWithinItsDepthAndTheCameraScrollsToAnActor()
	{
		EDGame game = GameScene.Start();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		game.IncreaseStatGold(100000);
		for (int i = 0; i < 7; i++) {
			game.ConstructFloor(Resources.Load("Floors/Dungeon") as GameObject);
		}
		Transform cam = Camera.main.transform;
		Assert.Equal(0f, cam.position.y);
		Drag(540, 800, 1000);
		// Dragging up 200 pixels lowers the camera 2 units and dragging back restores 0. The last
		// argument compares to one decimal place.
		Assert.Equal(-2f, cam.position.y, 1);
		Drag(540, 1000, 800);
		Assert.Equal(0f, cam.position.y, 1);
		Drag(540, 400, 1700);
		// The depth limit grows 2 units per floor. For example, with 10 floors and a manager
		// height of 10, deepest is -(20 - 7.5 + 0.6) = -13.1, and a 1300-pixel drag must stop
		// there.
		float deepest = -(game.GetFloors().Count * 2 - (game.manager.height - 2.5f) + 0.6f);
		Assert.Equal(deepest, cam.position.y, 1);
		Assert.Null(GameObject.Find("Main Camera/UI/construct-floor"));

		Drag(540, 1700, 400);
		game.ScrollToActor(game.DungeonMasterUnit());
		Assert.Equal(deepest, cam.position.y, 1);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheGameOverSubmitButtonLogsInAndSubmitsThePlayedTime()
	{
		EDGame game = GameScene.Start();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		try {
			Defeat(game);
			Assert.Null(GameObject.Find("Main Camera/UI/game-over/label-submitted"));
			GameScene.Tap("Main Camera/UI/game-over/button-submit");
			Assert.True(game.GetGMSManager().IsConnected());
			Assert.NotNull(GameObject.Find("Main Camera/UI/game-over/label-submitted"));
			Assert.Null(GameObject.Find("Main Camera/UI/game-over/button-submit"));
			Assert.Equal((long)game.GetPlayedTime(), game.GetGMSManager().GetScore("town-attack.0"));
			Assert.Equal(1, game.GetGMSManager().GetRank("town-attack.0"));
			Assert.Equal(1, PlayerPrefs.GetInt("gameservices.autlogin"));
			Assert.Empty(PlayerLoop.Errors);
		} finally {
			// Logging out in finally stops a failed assertion from leaving the services signed in
			// for later tests.
			game.GetGMSManager().Logout();
		}
	}

	[Fact]
	public void ASignedInSurvivalGameSubmitsItsTimeAfterTenSeconds()
	{
		GameScene.Start();
		EDTools.InitNewGame(0, (int)ED_GAME_MODE.Survival);
		PlayerLoop.Run(1f);
		// Survival mode builds a new game, so the current EDGame is fetched again after one
		// second.
		EDGame game = GameScene.Current();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		try {
			game.GetGMSManager().Login();
			PlayerLoop.Run(11f);
			Assert.Equal("Submitted Score to leaderboards ..", GameScene.Text("Main Camera/UI/controlbar/notify/label-main-big"));
			// Eleven seconds signed in cover the ten-second submit; with the earlier second, the
			// submitted time lies between 10 and 12.
			Assert.InRange(game.GetGMSManager().GetScore("survival.0"), 10, 12);
		} finally {
			game.GetGMSManager().Logout();
		}
	}

	[Fact]
	public void TheThirdGameOverAsksForARatingOnce()
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		EDGame game = GameScene.Start();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		try {
			Console.SetOut(output);
			for (int i = 1; i <= 4; i++) {
				Defeat(game);
				// Four game overs: the stored request count goes 1, 2, 3, 3 and the prompt appears
				// from the third. Play again builds a new game, hence Current each round.
				Assert.Equal(Math.Min(i, 3), PlayerPrefs.GetInt("rating_request_v1.5"));
				Assert.Equal(i >= 3, output.ToString().Contains("Rate us: "));
				GameScene.Tap("Main Camera/UI/game-over/button-play-again");
				PlayerLoop.Run(1f);
				game = GameScene.Current();
			}
		} finally {
			Console.SetOut(console);
		}
		// Two pieces after splitting means the prompt was printed exactly once.
		Assert.Equal(2, output.ToString().Split("Rate us:").Length);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheMenuCutscenesPlayAndStartOver()
	{
		Engine.Clean();
		PlayerLoop.LoadScene("menu");
		PlayerLoop.Run(1f);
		// The first child of each cutscene holder must move, be destroyed within 60 s, and be
		// replaced by new children.
		GameObject intro = GameScene.Find("intro").transform.GetChild(0).gameObject;
		GameObject feature = GameScene.Find("feature").transform.GetChild(0).gameObject;
		Vector3 walker = intro.transform.position;
		PlayerLoop.Run(2f);
		Assert.NotEqual(walker, intro.transform.position);
		PlayerLoop.Run(60f);
		Assert.True(intro == null);
		Assert.True(feature == null);
		Assert.True(GameScene.Find("intro").transform.childCount > 0);
		Assert.True(GameScene.Find("feature").transform.childCount > 0);
		Assert.Empty(PlayerLoop.Errors);
	}
}
