/*
 * Drives a whole game scene through its UI and checks the flow around play: starting and
 * restarting, the top-bar pause, speed and sound toggles, quitting with an autosave, the two ways
 * a game ends, and the starting values each difficulty sets. Most cases close the instructions
 * overlay first, since the game stays paused until then. They advance time with PlayerLoop.Run and
 * finish by requiring that PlayerLoop.Errors stayed empty.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class GameFlowTests
{
	/// <summary>
	/// Reads the sprite name of a top-bar button's "state" child, so a toggle's look can be
	/// checked, such as "play" while paused or "speed-x2".
	/// </summary>
	static string State(string button) { return GameScene.Find("Main Camera/UI/top-bar/" + button + "/state").GetComponent<SpriteRenderer>().sprite.name; }

	[Fact]
	public void TheGameSceneStartsANewGameWithTownBedrockAndLair()
	{
		EDGame game = GameScene.Start(3f);
		// A fresh game has exactly three floors in this order: the overworld town, an unbuilt
		// bedrock floor and the lair.
		List<EDFloor> floors = game.GetFloors();
		Assert.Equal(ED_FLOOR_TYPES.Overworld, floors[0].floorType);
		Assert.Equal(ED_FLOOR_TYPES.Bedrock, floors[1].floorType);
		Assert.Equal(ED_FLOOR_TYPES.Lair, floors[2].floorType);
		Assert.NotNull(game.DungeonMasterUnit());
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void ANewGameOnAChosenDifficultyAndModeGoesThroughLoadingAndRestartKeepsThem()
	{
		GameScene.Start();
		// A chosen game starts through a separate "Initializer" object, which exists right after
		// the call and is gone once the "Game" level has loaded.
		EDTools.InitNewGame((int)ED_GAME_DIFFICULTY.Wicked, (int)ED_GAME_MODE.Survival);
		Assert.NotNull(GameObject.Find("Initializer"));
		PlayerLoop.Run(1f);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Null(GameObject.Find("Initializer"));
		EDGame game = GameScene.Current();
		Assert.True(game.GameModeIsSurvival());
		Assert.Equal(1000f, game.StatTownHealth());
		Assert.Equal("Survival", GameScene.Text("Main Camera/UI/instructions/label-title"));

		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		// Doubled speed is left on before restarting, so the later Time.timeScale check of 1 shows
		// that a restart resets the speed while keeping difficulty and mode.
		GameScene.Tap("Main Camera/UI/top-bar/button-speed");
		GameScene.Tap("Main Camera/UI/top-bar/button-menu");
		GameScene.Tap("Main Camera/UI/menu/button-restart");
		Assert.Equal("New Game", GameScene.Text("Main Camera/UI/confirm/label-title"));
		GameScene.Tap("Main Camera/UI/confirm/button-ok");
		PlayerLoop.Run(1f);
		EDGame again = GameScene.Current();
		// Restart builds a new game rather than reusing the old one, yet Wicked and Survival carry
		// over.
		Assert.NotSame(game, again);
		Assert.Equal((int)ED_GAME_DIFFICULTY.Wicked, again.gameDifficulty);
		Assert.True(again.GameModeIsSurvival());
		Assert.Equal(3, again.GetFloors().Count);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheTopBarPausesResumesDoublesTheSpeedAndMutesAndAnOverlayPausesUntilClosed()
	{
		EDGame game = GameScene.Start();
		Assert.True(game.Paused());
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		Assert.False(game.Paused());

		GameScene.Tap("Main Camera/UI/top-bar/button-play");
		Assert.True(game.Paused());
		Assert.Equal("play", State("button-play"));
		string time = GameScene.Text("Main Camera/UI/top-bar/label-time");
		// While the play button holds the pause, three seconds leave the clock label unchanged;
		// after resuming, the same three seconds change it.
		PlayerLoop.Run(3f);
		Assert.Equal(time, GameScene.Text("Main Camera/UI/top-bar/label-time"));
		GameScene.Tap("Main Camera/UI/top-bar/button-play");
		Assert.False(game.Paused());
		PlayerLoop.Run(3f);
		Assert.NotEqual(time, GameScene.Text("Main Camera/UI/top-bar/label-time"));

		GameScene.Tap("Main Camera/UI/top-bar/button-speed");
		Assert.Equal(2f, Time.timeScale);
		Assert.Equal("speed-x2", State("button-speed"));
		PlayerLoop.Run(0.5f);
		Assert.Equal("Game speed increased [x2]", GameScene.Text("Main Camera/UI/controlbar/notify/label-main-big"));
		GameScene.Tap("Main Camera/UI/top-bar/button-speed");
		Assert.Equal(1f, Time.timeScale);

		GameScene.Tap("Main Camera/UI/top-bar/button-sound");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("sound-off", State("button-sound"));
		GameScene.Tap("Main Camera/UI/top-bar/button-sound");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void QuitAsksThenAutosavesAndLoadsTheMenuWithItsCutscenes()
	{
		GameScene.Start();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		GameScene.Tap("Main Camera/UI/top-bar/button-menu");
		GameScene.Tap("Main Camera/UI/menu/button-quit");
		Assert.Equal("Are you sure you want to quit to\nmain menu?", GameScene.Text("Main Camera/UI/confirm/label-text"));
		GameScene.Tap("Main Camera/UI/confirm/button-ok");
		PlayerLoop.Run(3f);
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.True(File.Exists(Application.persistentDataPath + "/save-auto.json"));
		Assert.True(GameScene.Find("intro").transform.childCount > 0);
		Assert.True(GameScene.Find("feature").transform.childCount > 0);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheDungeonMastersDeathEndsTheGameWithStatsTheLossCutsceneAndPlayAgain()
	{
		EDGame game = GameScene.Start();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		game.statHeroesKilled = 4;
		// 100000 damage far exceeds the master's health, so it dies at once; after five seconds
		// the game object is inactive and the loss screen with its cutscene is up.
		game.DungeonMasterUnit().DealDamage(100000, ED_ACTOR_DEATH_SOURCES.Actor);
		PlayerLoop.Run(5f);
		Assert.False(game.gameObject.activeSelf);
		Assert.Equal("Game Over", GameScene.Text("Main Camera/UI/game-over/caption-game-over/label"));
		Assert.Equal("4", GameScene.Text("Main Camera/UI/game-over/game-stats/label-heroes-killed-value"));
		Assert.Equal("No", GameScene.Text("Main Camera/UI/game-over/game-stats/label-town-destroyed-value"));
		Assert.NotNull(GameObject.Find("Main Camera/UI/game-over/Loss(Clone)"));
		PlayerLoop.Run(20f);
		// A screen tap after the cutscene must not dismiss the game-over screen; only its own
		// buttons leave it.
		PlayerLoop.Tap(540, 1300);
		Assert.NotNull(GameObject.Find("Main Camera/UI/game-over"));

		GameScene.Tap("Main Camera/UI/game-over/button-play-again");
		PlayerLoop.Run(1f);
		EDGame again = GameScene.Current();
		Assert.True(again.IsActive());
		Assert.Equal(0, again.statHeroesKilled);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void DifficultySetsTownHealthRespawnTimeAndTheEasyBonus()
	{
		EDGame game = GameScene.Start();
		// Each row is one difficulty index: town max health, hero respawn time, gold gained and
		// mana gained by SetDifficulty. Gold and mana are measured as the change across each call,
		// so only index 0 adds a bonus of 10 gold and 20 mana. Index 3 gives 1000 town health and
		// a 15-second respawn.
		float[,] expected = { { 50, 30, 10, 20 }, { 250, 30, 0, 0 }, { 500, 30, 0, 0 }, { 1000, 15, 0, 0 } };
		for (int d = 0; d < 4; d++) {
			int gold = game.statGold;
			float mana = game.statMana;
			game.SetDifficulty(d);
			Assert.Equal(expected[d, 0], game.statTownHealthMax);
			Assert.Equal(expected[d, 1], game.GetHeroSpawner().respawnTime);
			Assert.Equal(expected[d, 2], game.statGold - gold);
			Assert.Equal(expected[d, 3], game.statMana - mana);
		}
	}

	[Fact]
	public void ARandomChoiceOfHeroesLeavesNoUnchosenHeroBehind()
	{
		EDGame game = GameScene.Start();
		game.GetHeroSpawner().SetHeroesRandom();
		// After one frame, exactly three heroes are chosen and no root object with an
		// EDHeroSpawnPrefab is left.
		PlayerLoop.Frame();
		Assert.Equal(3, game.GetHeroSpawner().GetSelectedHeroes().Count);
		Assert.Empty(PlayerLoop.Roots.FindAll(g => g.GetComponent<EDHeroSpawnPrefab>() != null));
	}

	[Fact]
	public void DestroyingTheTownWinsInNormalModeDeletesTheAutosaveAndQuitLeadsToTheMenu()
	{
		EDGame game = GameScene.Start();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		// Sending the app to the background writes the autosave, which the town's fall then
		// deletes at once, before any loop time passes.
		PlayerLoop.Pause(true);
		Assert.True(File.Exists(Application.persistentDataPath + "/save-auto.json"));
		game.DamageTown(game.statTownHealthMax);
		Assert.False(File.Exists(Application.persistentDataPath + "/save-auto.json"));
		PlayerLoop.Run(7f);
		Assert.Equal("Victory", GameScene.Text("Main Camera/UI/game-over/caption-victory/label"));
		Assert.Equal("Yes", GameScene.Text("Main Camera/UI/game-over/game-stats/label-town-destroyed-value"));
		Assert.NotNull(GameObject.Find("Main Camera/UI/game-over/Victory(Clone)"));
		PlayerLoop.Run(40f);
		GameScene.Tap("Main Camera/UI/game-over/button-quit");
		PlayerLoop.Run(1f);
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void InSurvivalTheDestroyedTownPaysGoldAndAChaosOrbAndTheGameGoesOn()
	{
		GameScene.Start();
		EDTools.InitNewGame((int)ED_GAME_DIFFICULTY.Normal, (int)ED_GAME_MODE.Survival);
		PlayerLoop.Run(1f);
		EDGame game = GameScene.Current();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		int gold = game.statGold;
		// In survival the same destruction pays 250 gold and one chaos orb, keeps the game active
		// and opens no game-over screen.
		game.DamageTown(game.statTownHealthMax);
		PlayerLoop.Run(7f);
		Assert.True(game.IsActive());
		Assert.True(game.statTownDestroyed);
		Assert.Equal(gold + 250, game.statGold);
		Assert.Equal(1, game.statCrystals);
		Assert.Null(GameObject.Find("Main Camera/UI/game-over"));
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void ClosingAnOverlayDoesNotEndAPauseTheTopBarMade()
	{
		EDGame game = GameScene.Start();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		GameScene.Tap("Main Camera/UI/top-bar/button-play");
		GameScene.Tap("Main Camera/UI/top-bar/button-menu");
		GameScene.Tap("Main Camera/UI/menu/button-quit");
		// The play button paused the game before the menu overlay opened. Cancelling the quit
		// confirmation must keep that pause, with time scale 0, until play is tapped again.
		GameScene.Tap("Main Camera/UI/confirm/button-cancel");
		Assert.True(game.Paused());
		Assert.Equal(0f, Time.timeScale);
		GameScene.Tap("Main Camera/UI/top-bar/button-play");
		Assert.False(game.Paused());
	}
}
