/*
 * Checks that a game survives saving and loading: through the save and load dialogs, through the
 * testing panel, by saving straight to a slot, and through the autosave made when the app goes to
 * the background. Snapshot turns a game into text, so a loaded game can be compared with the saved
 * one as a whole. Continue loads a slot through a loader object carried into the "Game" level.
 * Loading builds a new EDGame, so each case reads GameScene.Current again afterwards.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveLoadTests
{
	// What the player keeps: resources, time, floors in order, the actors on each floor with health and effects, the heroes
	static string Snapshot(EDGame game)
	{
		string s = "gold " + game.statGold + " mana " + game.statMana + " orbs " + game.statCrystals + " town " + game.statTownHealth
			+ " played " + game.GetPlayedTime() + " built " + game.statFloorsBuilt + "\n";
		foreach (EDFloor f in game.GetFloors()) {
			// Hero actors are left out here because the spawner loop below lists them. Each
			// floor's line is sorted, so the order in which a floor returns its actors does not
			// matter.
			s += f.level + " " + f.uid + ":" + string.Join(",", f.GetAllActors().Where(a => !(a is EDActorHero))
				.Select(a => a.uid + " hp " + a.StatHealth() + " at " + a.X() + " " + string.Join("+", a.GetEffects().Select(e => e.GetEffectType())))
				.OrderBy(a => a)) + "\n";
		}
		foreach (EDHeroSpawn h in game.GetHeroSpawner().GetHeroes().Values) {
			// A hero without an actor still gets a line from its source, state and level, so
			// heroes waiting to respawn are compared too.
			s += "hero " + h.source + " " + h.state + " level " + h.level
				+ (h.Actor == null ? "" : " " + h.Actor.uid + " hp " + h.Actor.StatHealth() + " floor " + h.Actor.CurrentFloor().level + " at " + h.Actor.X()) + "\n";
		}
		return s;
	}

	static void Continue(int slot)
	{
		GameObject loader = new GameObject("Loader");
		// The saveGame field picks the slot, with -1 used for the autosave. DontDestroyOnLoad
		// keeps the loader alive across the level load.
		loader.AddComponent<EDGameLoading>().saveGame = slot;
		Object.DontDestroyOnLoad(loader);
		Application.LoadLevel("Game");
		// Two frames are run so that the level change and the loader's work are done before the
		// caller reads GameScene.Current.
		PlayerLoop.Frame();
		PlayerLoop.Frame();
	}

	[Fact]
	public void TheSaveDialogSavesToASlotThatTheLoadDialogListsAndLoads()
	{
		EDGame game = GameScene.Start();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		game.IncreaseStatGold(400);
		game.ConstructFloor(Resources.Load("Floors/Dungeon") as GameObject);
		game.statHeroesKilled = 9;
		EDActorBase master = game.DungeonMasterUnit();
		// Leaving the master at a tenth of its health gives a distinctive value for the load to
		// restore.
		master.DealDamage(master.StatMaxHealth() * 0.9f, ED_ACTOR_DEATH_SOURCES.Actor);
		float health = master.StatHealth();
		int gold = game.statGold;
		GameScene.Tap("Main Camera/UI/top-bar/button-menu");
		GameScene.Tap("Main Camera/UI/menu/button-save");
		// The save dialog pauses the game; picking a slot saves and resumes.
		Assert.True(game.Paused());
		Assert.Equal("Empty slot", GameScene.Text("Main Camera/UI/save-dialog/slot-2/label"));
		GameScene.Tap("Main Camera/UI/save-dialog/slot-2");
		Assert.False(game.Paused());
		Assert.True(File.Exists(Application.persistentDataPath + "/save-2.json"));

		// Gold changed after saving must be lost again when slot 2 is loaded.
		game.IncreaseStatGold(1000);
		GameScene.Tap("Main Camera/UI/top-bar/button-menu");
		GameScene.Tap("Main Camera/UI/menu/button-load");
		Assert.Equal("Empty slot", GameScene.Text("Main Camera/UI/load-dialog/slot-0/label"));
		Assert.StartsWith("Town Attack - Easy\nScore ", GameScene.Text("Main Camera/UI/load-dialog/slot-2/label"));
		GameScene.Tap("Main Camera/UI/load-dialog/slot-2");
		PlayerLoop.Frame();
		EDGame loaded = GameScene.Current();
		Assert.NotSame(game, loaded);
		Assert.Equal(gold, loaded.statGold);
		Assert.Equal(gold.ToString(), GameScene.Text("Main Camera/UI/controlbar/label-gold"));
		// The three starting floors plus the built Dungeon make four, and the built floor sits at
		// index 1.
		Assert.Equal(4, loaded.GetFloors().Count);
		Assert.Equal(ED_FLOOR_TYPES.Normal, loaded.GetFloors()[1].floorType);
		PlayerLoop.Run(1f);
		Assert.False(loaded.DungeonMasterUnit().dead);
		// Nine kills give level 4, matching SpellTests.Start, where level n is set with 3 × (n −
		// 1) kills.
		Assert.Equal(4, loaded.DungeonMasterUnit().StatLevel());
		Assert.Equal(health, loaded.DungeonMasterUnit().StatHealth());
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheTestingPanelSavesToSlotZeroAndLoadsItBack()
	{
		EDGame game = GameScene.Start();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		int gold = game.statGold;
		GameScene.Tap("Main Camera/UI/testing/button-test-save");
		Assert.True(File.Exists(Application.persistentDataPath + "/save-0.json"));
		game.IncreaseStatGold(500);
		GameScene.Tap("Main Camera/UI/testing/button-test-load");
		PlayerLoop.Frame();
		Assert.Equal(gold, GameScene.Current().statGold);
		// Once loading is done, no "Loader" object is left behind.
		Assert.Null(GameObject.Find("Loader"));
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void ALoadedGameHasTheFloorsCreaturesTrapsHeroesAndEffectsThatWereSaved()
	{
		EDGame game = GameScene.Start(2f);
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		game.IncreaseStatGold(5000);
		EDFloor den = game.ConstructFloor(Resources.Load("Floors/Den") as GameObject);
		EDFloor crypt = game.ConstructFloor(Resources.Load("Floors/Crypt") as GameObject);
		EDFloorBehaviourUnits denUnits = den.GetComponent<EDFloorBehaviourUnits>();
		EDFloorBehaviourUnits cryptUnits = crypt.GetComponent<EDFloorBehaviourUnits>();
		denUnits.SetCurrentSpawn(den.SetActorSpawn(denUnits.unitPool[0], 0), true, true);
		denUnits.SetCurrentSpawn(den.SetActorSpawn(denUnits.trap, 1), true, true);
		cryptUnits.SetCurrentSpawn(crypt.SetActorSpawn(cryptUnits.unitPool[1], 0), true, true);
		cryptUnits.AddBoss(Resources.Load("Bosses/SkeletonKing") as GameObject);
		PlayerLoop.Run(70f);
		foreach (EDActorBase a in crypt.GetAllActors()) {
			a.AddEffectFire(30);
		}
		game.Pause();
		string saved = Snapshot(game);
		int score = game.GetScore();
		float respawn = game.GetHeroSpawner().GetHeroes().Values.Sum(h => h.respawnAt);
		// These checks make sure the snapshot really holds a trap, the boss, a fire effect and
		// heroes, so the equality after loading covers each of them.
		Assert.Contains("Traps/HealingShrine", saved);
		Assert.Contains("Bosses/SkeletonKing", saved);
		Assert.Contains("OnFire", saved);
		Assert.Contains("Heroes/", saved);
		game.SaveGame(1);

		Continue(1);
		EDGame loaded = GameScene.Current();
		Assert.NotSame(game, loaded);
		Assert.Equal(saved, Snapshot(loaded));
		// the score and the respawn count-down tick once on the loaded game's first frame
		Assert.InRange(loaded.GetScore(), score, score + 1);
		Assert.InRange(loaded.GetHeroSpawner().GetHeroes().Values.Sum(h => h.respawnAt), respawn - 3, respawn);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TwoCompanionHeroesWhoseSummonerIsGoneAreLoadedBack()
	{
		EDGame game = GameScene.Start();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		// Disabling the spawner keeps regular heroes away, so the only heroes are the two
		// companions placed on the crypt at x −2 and 2.
		game.GetHeroSpawner().enabled = false;
		game.IncreaseStatGold(500);
		EDFloor crypt = game.ConstructFloor(Resources.Load("Floors/Crypt") as GameObject);
		GameObject companion = Resources.Load("Heroes/Warrior1") as GameObject;
		companion.GetComponent<EDActorHero>().isCompanion = true;
		game.InstantiateActor(companion).MoveToFloor(crypt, -2f, 0.1f);
		game.InstantiateActor(companion).MoveToFloor(crypt, 2f, 0.1f);
		int gold = game.statGold;
		game.SaveGame(1);

		Continue(1);
		EDGame loaded = GameScene.Current();
		Assert.Equal(gold, loaded.statGold);
		// The crypt is floor 1 because a built floor takes index 1. Both companions must come
		// back.
		Assert.Equal(2, loaded.GetFloors()[1].GetAllActors().FindAll(a => a.uid == "Heroes/Warrior1").Count);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void LoadingAnEmptySlotChangesNothing()
	{
		EDGame game = GameScene.Start();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		GameScene.Tap("Main Camera/UI/top-bar/button-menu");
		GameScene.Tap("Main Camera/UI/menu/button-load");
		GameScene.Tap("Main Camera/UI/load-dialog/slot-3");
		PlayerLoop.Run(1f);
		// Tapping an empty slot loads nothing and the same game stays current; calling Load(3)
		// directly also leaves the three floors as they were.
		Assert.Same(game, GameScene.Current());

		game.GetComponent<EDGameLoad>().Load(3);
		Assert.Equal(3, game.GetFloors().Count);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void SavingOverAUsedSlotAsksFirst()
	{
		EDGame game = GameScene.Start();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		game.SaveGame(0);
		long written = new FileInfo(Application.persistentDataPath + "/save-0.json").Length;
		game.IncreaseStatGold(12345);
		GameScene.Tap("Main Camera/UI/top-bar/button-menu");
		GameScene.Tap("Main Camera/UI/menu/button-save");
		GameScene.Tap("Main Camera/UI/save-dialog/slot-0");
		Assert.Equal("Overwrite", GameScene.Text("Main Camera/UI/confirm/label-title"));
		// Tapping a used slot only asks for confirmation: the file's length is unchanged until the
		// overwrite is confirmed, after which index entry 0 holds the new gold.
		Assert.Equal(written, new FileInfo(Application.persistentDataPath + "/save-0.json").Length);
		GameScene.Tap("Main Camera/UI/confirm/button-ok");
		Assert.Equal(game.statGold, EDGameSaveTools.GetIndex().entries[0].gold);
	}

	[Fact]
	public void TheAppGoingToTheBackgroundAutosavesAndTheGameContinuesFromIt()
	{
		EDGame game = GameScene.Start();
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		game.IncreaseStatGold(77);
		int gold = game.statGold;
		PlayerLoop.Pause(true);
		Assert.True(File.Exists(Application.persistentDataPath + "/save-auto.json"));
		// The autosave is kept apart from the numbered slots: index entry 0 stays null, and
		// Continue(-1) reads the autosave.
		Assert.Null(EDGameSaveTools.GetIndex().entries[0]);

		Continue(-1);
		Assert.Equal(gold, GameScene.Current().statGold);
		Assert.Empty(PlayerLoop.Errors);
	}
}
