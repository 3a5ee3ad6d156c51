/*
 * Checks the spell system through the control bar and the spell book: which rows and cast slots a
 * player level unlocks, choosing and respeccing spells, the mana and chaos-orb costs of loading a
 * spell, casting on a hero or a floor, cooldowns, and what each effect does over time. Start fakes
 * a level through the kill count, Choose fills cast slots from the book, Heroes brings the three
 * heroes out, and the Tap helpers turn world points into screen taps. A cast takes two taps: one
 * on a cast slot loads the spell, the next on an actor or floor casts it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SpellTests
{
	const string Book = "Main Camera/UI/spellbook/";
	const string Bar = "Main Camera/UI/controlbar/";

	// A new game at a player level: each hero's death adds one to the kills the level is counted from
	// (EDActorHero.Hook_BeforeDeath), then the game refreshes its UI
	static EDGame Start(int level)
	{
		EDGame game = GameScene.Start(1f);
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		// Three kills per level above the first: level 4 is set with 9 kills and level 10 with 27.
		game.statHeroesKilled = 3 * (level - 1);
		// Setting the field alone does not refresh the UI, so a refresh is requested and 0.2
		// seconds are run before labels and locks are read.
		game.RequireUIUpdate();
		PlayerLoop.Run(0.2f);
		return game;
	}

	// Open the spell book, tap these spells, confirm
	static void Choose(params int[] spells)
	{
		GameScene.Tap(Bar + "button-spellbook");
		// A tap on a locked spell changes nothing, which the respec case relies on when it asks
		// for spell 6 at level 4.
		foreach (int i in spells) GameScene.Tap(Book + "spell-" + i);
		GameScene.Tap(Book + "button-ok");
	}

	// The three heroes, hurried out of the town through their indicators and walking in
	static List<EDActorBase> Heroes(EDGame game)
	{
		for (int i = 0; i < 3; i++) GameScene.Tap(Bar + "hero-indicator-" + i);
		// Two seconds let the hurried heroes walk in before their actors are collected in the
		// spawner dictionary's order.
		PlayerLoop.Run(2f);
		List<EDActorBase> heroes = new List<EDActorBase>();
		foreach (EDHeroSpawn s in game.GetHeroSpawner().GetHeroes().Values) heroes.Add(s.Actor);
		return heroes;
	}

	static void TapAt(Vector3 world)
	{
		// WorldToScreenPoint gives pixel coordinates, with depth in z, which the tap ignores.
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		PlayerLoop.Tap(p.x, p.y);
	}

	static void TapActor(EDActorBase actor) { TapAt(actor.collider2D.bounds.center); }

	static void TapFloor(EDFloor floor) { TapAt(new Vector3(floor.dimensions.x + floor.dimensions.width / 2f, floor.dimensions.y + floor.dimensions.height / 2f, 0f)); }

	static EDUISpellCastButton Slot(EDGame game, int n) { return game.GameUI.GetControlBar().GetSpellCastButton(n); }

	// An object of the UI by its path, shown or not
	static GameObject UI(string path) { return GameScene.Find("Main Camera/UI").transform.Find(path.Substring("Main Camera/UI/".Length)).gameObject; }

	static string Text(string path) { return UI(path).GetComponent<TextMesh>().text; }

	static bool Locked(int spell) { return UI(Book + "spell-" + spell).GetComponent<EDUISpellSelectButton>().locked; }

	[Fact]
	public void ThreeHeroesKilledUnlockTheFirstRowAndItsChoiceFillsTheFirstCastSlot()
	{
		EDGame game = GameScene.Start(1f);
		GameScene.Tap("Main Camera/UI/instructions/button-ok");
		// Time runs in ten-second steps, at most sixty of them, until hero deaths raise the level
		// to 2; at level 2 only the first cast slot opens.
		for (int t = 0; t < 60 && game.PlayerLevel() < 2; t++) PlayerLoop.Run(10f);
		Assert.Equal("Level 2", Text(Bar + "label-level"));
		Assert.True(Slot(game, 0).GetSpell() == null && !Slot(game, 0).locked && Slot(game, 1).locked);

		GameScene.Tap(Bar + "button-spellbook");
		GameScene.Tap(Book + "spell-0");
		Assert.Equal("Lightning", Text(Book + "label-name"));
		Assert.Equal("10", Text(Book + "label-cost-mana"));
		GameScene.Tap(Book + "button-ok");

		Assert.Equal("Lightning", Slot(game, 0).GetSpell().name);
		// Choosing spell 0 locks the rest of its row, spells 1 and 2, while spell 3 stays locked
		// at level 2.
		Assert.True(Locked(1) && Locked(2) && !Locked(0) && Locked(3));
		Assert.False(UI("Main Camera/UI/spellbook").activeSelf);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void LightningCastOnAHeroHurtsItAndCostsItsMana()
	{
		EDGame game = Start(2);
		Choose(0);
		EDActorBase hero = Heroes(game)[0];
		float health = hero.StatHealth();

		GameScene.Tap(Bar + "spell-slot-0");
		Assert.True(game.SpellLoaded(Slot(game, 0).GetSpell()) && UI(Bar + "spell-slot-0/effect-active").activeSelf);
		TapActor(hero);

		// Lightning does 5 damage, and its cost of 10 leaves 10 of the 20 starting mana, as the
		// label shows.
		Assert.Equal(health - 5, hero.StatHealth());
		Assert.Equal("10", Text(Bar + "label-mana"));
		PlayerLoop.Run(1f);
		Assert.False(game.SpellLoaded() || UI(Bar + "spell-slot-0/effect-active").activeSelf);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void RowsOpenAtTheirLevelsAndARespecCostsAChaosOrbAndReopensTheRow()
	{
		EDGame game = Start(4);
		// At level 4 the first two rows, spells 0 to 5, are open; the third row waits for level 8,
		// and so does cast slot 2.
		Assert.True(!Locked(0) && !Locked(5) && Locked(6) && Locked(11));
		Assert.Equal("Level 8", Text(Book + "spell-6/lock/label"));
		Assert.True(Slot(game, 2).locked);
		// Spell 6 is still locked, so cast slot 2 stays empty while spell 4 fills slot 1.
		Choose(0, 4, 6);
		Assert.Equal("Terror", Slot(game, 1).GetSpell().name);
		Assert.Null(Slot(game, 2).GetSpell());

		GameScene.Tap(Bar + "button-spellbook");
		// Without a chaos orb the respec is refused, and spells 3 and 5 stay locked.
		GameScene.Tap(Book + "button-respec-1");
		Assert.True(Locked(3) && Locked(5));

		game.IncreaseStatCrystals(1);
		GameScene.Tap(Book + "button-respec-1");
		Assert.Equal(0, game.statCrystals);
		// With one orb the respec spends it, reopens all of row two and hides its button. Row one
		// keeps its choice, so spell 1 stays locked and slot 0 keeps Lightning.
		Assert.True(!Locked(3) && !Locked(4) && !Locked(5) && Locked(1));
		Assert.False(UI(Book + "button-respec-1").activeSelf);
		GameScene.Tap(Book + "spell-3");
		GameScene.Tap(Book + "button-ok");
		Assert.Equal("Fireball", Slot(game, 1).GetSpell().name);
		Assert.Equal("Lightning", Slot(game, 0).GetSpell().name);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void ASpellNeedsItsManaAndChaosOrbsToBeLoaded()
	{
		EDGame game = Start(2);
		Choose(2);
		GameScene.Tap(Bar + "spell-slot-0");
		Assert.False(game.SpellLoaded());
		PlayerLoop.Run(0.5f);
		Assert.Equal("Need 20 mana and 1 chaos orbs to cast Quake", Text(Bar + "notify/label-main-big"));

		game.IncreaseStatCrystals(1);
		// 19 mana is one short of Quake's 20, so loading is refused even with the orb; adding one
		// back lets it load.
		game.IncreaseStatMana(-1);
		GameScene.Tap(Bar + "spell-slot-0");
		Assert.False(game.SpellLoaded());

		game.IncreaseStatMana(1);
		GameScene.Tap(Bar + "spell-slot-0");
		Assert.True(game.SpellLoaded());
	}

	[Fact]
	public void AFloorSpellCastOnBedrockIsRefusedAndCostsNothing()
	{
		EDGame game = Start(2);
		Choose(2);
		game.IncreaseStatCrystals(1);
		GameScene.Tap(Bar + "spell-slot-0");
		TapFloor(game.GetFloors()[1]);

		// Floor 1 is unbuilt bedrock: the spell stays loaded, spends neither mana nor orb, and the
		// construct-floor panel stays closed.
		Assert.Equal(ED_FLOOR_TYPES.Bedrock, game.GetFloors()[1].floorType);
		Assert.True(game.SpellLoaded());
		Assert.Equal(20f, game.statMana);
		Assert.Equal(1, game.statCrystals);
		Assert.False(UI("Main Camera/UI/construct-floor").activeSelf);
		PlayerLoop.Run(0.5f);
		Assert.Equal("Cannot cast spell on unconstructed floor", Text(Bar + "notify/label-main-big"));
	}

	[Fact]
	public void AFloorSpellReachesOnlyItsTargetGroupOnThatFloor()
	{
		EDGame game = Start(2);
		Choose(2);
		game.IncreaseStatCrystals(1);
		List<EDActorBase> heroes = Heroes(game);
		heroes[0].MoveToFloor(game.Lair, 0f, 0.1f);
		EDActorBase master = game.DungeonMasterUnit();
		float heroHealth = heroes[0].StatHealth(), otherHealth = heroes[1].StatHealth(), masterHealth = master.StatHealth();

		GameScene.Tap(Bar + "spell-slot-0");
		TapFloor(game.Lair);

		// Quake on the lair hits heroes only: the moved hero loses 3 and is stunned, the master
		// and the hero left in town are untouched, and the cast spends all 20 mana and the orb.
		Assert.Equal(heroHealth - 3, heroes[0].StatHealth());
		Assert.True(heroes[0].IsStunned());
		Assert.Equal(masterHealth, master.StatHealth());
		Assert.Equal(otherHealth, heroes[1].StatHealth());
		Assert.False(heroes[1].IsStunned());
		Assert.Equal(0f, game.statMana);
		Assert.Equal(0, game.statCrystals);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheCastSlotIsBusyUntilTheCooldownEnds()
	{
		EDGame game = Start(2);
		Choose(0);
		List<EDActorBase> heroes = Heroes(game);
		GameScene.Tap(Bar + "spell-slot-0");
		TapActor(heroes[0]);
		PlayerLoop.Run(1f);

		// The slot is busy one second after the cast and free 4.5 seconds later, so the cooldown
		// ends within 5.5 seconds. While busy, a tap cannot load it.
		Assert.True(Slot(game, 0).busy);
		GameScene.Tap(Bar + "spell-slot-0");
		Assert.False(game.SpellLoaded());
		PlayerLoop.Run(4.5f);
		Assert.False(Slot(game, 0).busy);
		GameScene.Tap(Bar + "spell-slot-0");
		Assert.True(game.SpellLoaded());
	}

	[Fact]
	public void AnEffectFromASpellEndsAfterItsDurationAndItsStatChangeIsUndone()
	{
		EDGame game = Start(4);
		Choose(0, 5);
		EDActorBase skeleton = game.SpawnActor(Resources.Load("Units/Skeleton1") as GameObject, game.Lair, new Vector2(-3f, 0f));
		skeleton.Home = new EDActorHome(game.Lair, 0);
		PlayerLoop.Run(0.2f);
		float scale = skeleton.transform.localScale.x;

		GameScene.Tap(Bar + "spell-slot-1");
		TapActor(skeleton);
		// Spell 5 sets statModAttack to 2 and scales the skeleton's x by 1.5; eleven seconds later
		// both are undone and no effect remains.
		Assert.Equal(2f, skeleton.statModAttack);
		Assert.Equal(scale * 1.5f, skeleton.transform.localScale.x, 3);

		PlayerLoop.Run(11f);
		Assert.Equal(0f, skeleton.statModAttack);
		Assert.Equal(scale, skeleton.transform.localScale.x, 3);
		Assert.Empty(skeleton.GetEffects());
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void AStunnedHeroStandsAndAFrightenedOneFleesUntilTheEffectEnds()
	{
		EDGame game = Start(4);
		Choose(2, 4);
		game.IncreaseStatCrystals(1);
		game.IncreaseStatMana(20);
		EDActorBase hero = Heroes(game)[0];

		GameScene.Tap(Bar + "spell-slot-0");
		TapFloor(game.Overworld);
		float x = hero.X();
		PlayerLoop.Run(1.5f);
		// Quake's stun holds the hero at the same x for 1.5 seconds; by 3.5 seconds after the cast
		// it has moved to a larger x.
		Assert.Equal(x, hero.X());
		PlayerLoop.Run(2f);
		Assert.True(hero.X() > x);

		GameScene.Tap(Bar + "spell-slot-1");
		TapFloor(game.Overworld);
		x = hero.X();
		PlayerLoop.Run(1.5f);
		float fled = hero.X();
		// Terror makes the hero's x fall within 1.5 seconds; five seconds later x grows again as
		// the fleeing ends.
		Assert.True(fled < x);
		PlayerLoop.Run(5f);
		Assert.True(hero.X() > fled);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void PlagueEatsAtEveryHeroOnTheFloorEachSecondUntilItEnds()
	{
		EDGame game = Start(8);
		Choose(0, 3, 6);
		game.IncreaseStatCrystals(1);
		List<EDActorBase> heroes = Heroes(game);
		float[] health = { heroes[0].StatHealth(), heroes[2].StatHealth() };
		GameScene.Tap(Bar + "spell-slot-2");
		TapFloor(game.Overworld);
		Assert.True(heroes[0].IsPoisoned() && heroes[2].IsPoisoned());

		PlayerLoop.Run(2.5f);
		// After 2.5 seconds each tracked hero has lost at least 2. By 6.5 seconds the poison is
		// gone, and health then holds steady for 2 seconds.
		Assert.True(heroes[0].StatHealth() <= health[0] - 2 && heroes[2].StatHealth() <= health[1] - 2);
		PlayerLoop.Run(4f);
		Assert.False(heroes[2].IsPoisoned());
		float after = heroes[2].StatHealth();
		PlayerLoop.Run(2f);
		Assert.Equal(after, heroes[2].StatHealth());
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void AFireballRollsAcrossTheFloorAndSetsTheHeroesItHitsOnFire()
	{
		EDGame game = Start(4);
		Choose(0, 3);
		List<EDActorBase> heroes = Heroes(game);
		float health = heroes[1].StatHealth();
		GameScene.Tap(Bar + "spell-slot-1");
		TapFloor(game.Overworld);
		// The cast tap itself does no damage; two seconds later hero 1 has lost 4 and all three
		// heroes burn.
		Assert.Equal(health, heroes[1].StatHealth());

		PlayerLoop.Run(2f);
		Assert.Equal(health - 4, heroes[1].StatHealth());
		Assert.True(heroes[0].IsOnFire() && heroes[1].IsOnFire() && heroes[2].IsOnFire());
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void DominatedHeroSidesWithTheDungeonUntilTheControlEndsAndTheSpellCostsItsChaosOrb()
	{
		EDGame game = Start(10);
		Choose(0, 3, 6, 9);
		game.IncreaseStatMana(10);
		game.IncreaseStatCrystals(1);
		EDActorBase hero = Heroes(game)[0];
		GameScene.Tap(Bar + "spell-slot-3");
		TapActor(hero);
		// Domination spends the orb and moves the hero into the dungeon group; nine seconds later
		// it is back with the heroes.
		Assert.Equal(0, game.statCrystals);
		Assert.Equal(ED_ACTOR_GROUPS.Dungeon, hero.group);
		Assert.True(hero.IsMindControlled());

		PlayerLoop.Run(9f);
		Assert.Equal(ED_ACTOR_GROUPS.Heroes, hero.group);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void BanishSendsAHeroOnTheLairBackToTheTown()
	{
		EDGame game = Start(10);
		Choose(0, 3, 6, 10);
		EDActorBase hero = Heroes(game)[0];
		hero.MoveToFloor(game.Lair, 0f, 0.1f);
		GameScene.Tap(Bar + "spell-slot-3");
		TapActor(hero);
		// Banish moves a hero standing on the lair straight back to the overworld.
		Assert.Equal(game.Overworld, hero.CurrentFloor());
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void APossessedHeroDiesAndASkeletonRisesForTheDungeon()
	{
		EDGame game = Start(10);
		Choose(0, 3, 6, 11);
		game.IncreaseStatMana(10);
		EDActorBase hero = Heroes(game)[0];
		GameScene.Tap(Bar + "spell-slot-3");
		TapActor(hero);

		Assert.True(hero.dead);
		// Start(10) set 27 kills, and the possessed hero's death adds one, giving 28. A living
		// skeleton of the dungeon group must then stand within 1 unit of where the hero fell.
		Assert.Equal(28, game.statHeroesKilled);
		EDActorBase risen = game.Overworld.GetActorGroupClosestInRange(ED_ACTOR_GROUPS.Dungeon, hero.X(), 1f);
		Assert.Equal("Skeleton", risen.name);
		Assert.True(risen.StatHealth() > 0);
		Assert.Empty(PlayerLoop.Errors);
	}
}
