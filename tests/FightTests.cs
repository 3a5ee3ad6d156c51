/*
 * Drives the real Game scene through simulated time to check how heroes, creatures, traps and the
 * dungeon master fight and how the economy and UI follow. Each test calls Play, which restarts the
 * scene with fresh engine state and dismisses the instructions. The test then shapes the fight
 * through the game's own calls: building floors, fixing hero classes, dealing damage and moving
 * actors. It advances the player loop in small steps, either polling a condition with RunUntil or
 * collecting behaviour names and action texts with Watch. Results are read from game state and
 * from UI objects found by scene path, and most tests end by requiring an empty PlayerLoop.Errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The heroes and the fight: hero waves, combat, hero and creature abilities, the economy, and their rules
public class FightTests
{
	const string UI = "Main Camera/UI/";
	/// <summary>
	/// Indicator paths get the spawn's source index appended, e.g. Indicator + "0/icon-hero" for
	/// the first hero's icon.
	/// </summary>
	const string Indicator = UI + "controlbar/hero-indicator-";

	/// <summary>
	/// Starts with 2 seconds of play so the scene is set up before the instructions' OK button is
	/// tapped, then runs 0.2 seconds more so later steps see the game after the tap.
	/// </summary>
	static EDGame Play()
	{
		EDGame game = GameScene.Start(2f);
		GameScene.Tap(UI + "instructions/button-ok");
		PlayerLoop.Run(0.2f);
		return game;
	}

	/// <summary>
	/// Polls in 0.25-second steps and checks before each step, so it returns at once without
	/// running if done is already true; with seconds = 1 at most four steps run. The condition is
	/// only seen at step edges, so a state lasting less than 0.25 seconds can be missed.
	/// </summary>
	static bool RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 0.25f) PlayerLoop.Run(0.25f);
		return done();
	}

	// A floor built, and its regions hired, through the handlers the construct and hire screens reach
	static EDFloor Build(EDGame game, string floor, params string[] units)
	{
		// Adds 500 gold first so the construction and hires below have gold to draw on.
		game.IncreaseStatGold(500);
		EDFloor f = game.ConstructFloor(Resources.Load(floor) as GameObject);
		EDFloorBehaviourUnits b = f.GetComponent<EDFloorBehaviourUnits>();
		// Unit r is hired into region r, so later GetCurrentSpawns()[i] picks the unit given i-th
		// here; e.g. for "Thief1", "Raider1", "Sentry1", index 2 is the sentry.
		for (int r = 0; r < units.Length; r++)
			b.SetCurrentSpawn(f.SetActorSpawn(Resources.Load(units[r]) as GameObject, r), true, true);
		return f;
	}

	static List<EDActorBase> Actors()
	{
		// Rebuilt on every call, so actors spawned or removed since the last call are reflected.
		return PlayerLoop.Roots.SelectMany(g => g.GetComponentsInChildren<EDActorBase>()).ToList();
	}

	// "Name:Behaviour" for each behaviour an actor chose while the game ran, and the action texts shown
	static HashSet<string> Watch(float seconds)
	{
		HashSet<string> seen = new HashSet<string>();
		// Samples every 0.1 seconds, so Watch(420) takes 4200 samples; a behaviour chosen and
		// dropped between two samples is not recorded.
		for (float t = 0; t < seconds; t += 0.1f)
		{
			PlayerLoop.Run(0.1f);
			foreach (EDActorBase a in Actors())
			{
				// Substring(9) drops the 9-character "EDActorAI" prefix, so EDActorAIHeroAdvance
				// on "Rune Knight" is recorded as "Rune Knight:HeroAdvance".
				if (a.SelectedAI != null) seen.Add(a.name + ":" + a.SelectedAI.GetType().Name.Substring(9));
				// Heroes also record their floor, e.g. "Rogue@Crypt".
				if (a is EDActorHero && a.CurrentFloor() != null) seen.Add(a.name + "@" + a.CurrentFloor().name);
			}
			// Action texts are kept by their shown text, such as "-1", "Missed" or "+6".
			foreach (TextMesh text in PlayerLoop.Roots.SelectMany(g => g.GetComponentsInChildren<TextMesh>()))
				if (text.name.StartsWith("ActionText")) seen.Add(text.text);
		}
		return seen;
	}

	static void Saw(HashSet<string> seen, params string[] wanted)
	{
		// Compares against an empty string so that a failure prints exactly the missing entries;
		// wanted {"A", "B"} with only "A" seen fails showing "B".
		Assert.Equal("", string.Join(", ", wanted.Except(seen)));
	}

	static EDActorHero FirstHero(EDGame game)
	{
		Dictionary<int, EDHeroSpawn> spawns = game.GetHeroSpawner().GetHeroes();
		// Key 0 is the first hero spawn, which may take up to 40 seconds to produce an actor.
		Assert.True(RunUntil(() => spawns[0].Actor != null, 40));
		return spawns[0].Actor;
	}

	static void TapAt(Component c)
	{
		// Taps the centre of the actor's 2D collider, unlike GameScene.Tap, which uses renderer
		// bounds, then runs 0.2 seconds so the tap is handled.
		Vector3 p = Camera.main.WorldToScreenPoint(c.GetComponent<Collider2D>().bounds.center);
		PlayerLoop.Tap(p.x, p.y);
		PlayerLoop.Run(0.2f);
	}

	[Fact]
	public void HeroesWalkDownToTheLairDieAndReturnAStepStronger()
	{
		EDGame game = Play();
		Dictionary<int, EDHeroSpawn> spawns = game.GetHeroSpawner().GetHeroes();
		// Before the first hero arrives, its indicator shows the unknown icon; it switches to the
		// hero icon once spawned and to a warning once the hero reaches the lair.
		Assert.NotNull(GameObject.Find(Indicator + "0/icon-unknown"));
		Assert.True(RunUntil(() => spawns[0].Actor != null, 40));
		EDActorHero first = spawns[0].Actor;
		Assert.Equal(game.Overworld, first.CurrentFloor());
		Assert.NotNull(GameObject.Find(Indicator + "0/icon-hero"));
		Assert.True(RunUntil(() => first.CurrentFloor() == game.Lair, 60));
		Assert.NotNull(GameObject.Find(Indicator + "0/warning"));

		// A fallen hero's spawn is found as Dead with level 2, so the spawn's level is already
		// raised by the time it is marked dead.
		Func<EDHeroSpawn> dead = () => spawns.Values.FirstOrDefault(s => s.state == ED_HERO_SPAWN_STATE.Dead && s.level == 2);
		Assert.True(RunUntil(() => dead() != null, 150));
		EDHeroSpawn fallen = dead();
		Assert.Equal(1, game.statHeroesKilled);
		// The indicator is addressed by the spawn's source, not by its dictionary key.
		Assert.NotNull(GameObject.Find(Indicator + fallen.source + "/icon-dead"));
		Assert.True(RunUntil(() => fallen.state == ED_HERO_SPAWN_STATE.Alive, 31));
		EDActorHero back = fallen.Actor;
		// The returning hero's uid ends in its new level, e.g. "...2", and it re-enters on the
		// overworld.
		Assert.EndsWith("2", back.uid);
		Assert.Equal(2, back.StatLevel());
		Assert.Equal(game.Overworld, back.CurrentFloor());
		Assert.NotNull(GameObject.Find(Indicator + fallen.source + "/icon-hero"));

		PlayerLoop.Run(2f);
		// Runs 2 seconds first, then taps the hero; the info panel must name it and show "Level
		// 2".
		TapAt(back);
		Assert.Equal(back.name, GameScene.Text(UI + "hero-info/HeroInfoPanel(Clone)/label-name"));
		Assert.Equal("Level 2", GameScene.Text(UI + "hero-info/HeroInfoPanel(Clone)/label-level"));
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void HeroesAndTheDungeonMasterTradeMeleeAndRangedBlowsUntilAHeroFalls()
	{
		EDGame game = Play();
		EDActorDungeonMaster master = game.DungeonMasterUnit();
		List<EDActorDamageEvent> blows = new List<EDActorDamageEvent>();
		master.onDamage += (sender, e) => blows.Add(e);
		HashSet<string> seen = new HashSet<string>();
		// Watches in one-second windows until the first hero dies, for at most 150 seconds.
		for (float t = 0; t < 150 && game.statHeroesKilled == 0; t += 1) seen.UnionWith(Watch(1));
		Assert.Equal(1, game.statHeroesKilled);
		Assert.Contains(blows, e => e.damageType == ED_DAMAGE_TYPE.Melee);
		Assert.Contains(blows, e => e.damageType == ED_DAMAGE_TYPE.Ranged);
		// Damage numbers are shown with a leading "-".
		Assert.Contains(seen, s => s.StartsWith("-"));
		Assert.Contains("Missed", seen);
		float health = master.StatHealth() / master.StatMaxHealth();
		Assert.True(health < 1);
		// The health gauge's x scale must match the master's health fraction to three decimals.
		Assert.Equal(health, GameScene.Find(UI + "controlbar/gauge-health").transform.localScale.x, 3);
		EDActorHero fallen = Actors().OfType<EDActorHero>().First(h => h.dead);
		Assert.Equal(ED_UNIT_ANIMATIONS.Death, (ED_UNIT_ANIMATIONS)fallen.Visual().VisualId());
		// The kill reward text is 2 * (2 + level); a level 1 hero pays "+6".
		Assert.Contains("+" + 2 * (2 + fallen.StatLevel()), seen);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void ThePartyAdvancesFollowsFlanksAndUsesItsClassAbilitiesDownTheFloors()
	{
		EDGame game = Play();
		// Fixes the three classes so each class's abilities can be looked for by name.
		game.GetHeroSpawner().SetHeroesManual(ED_HERO_CLASSES.RuneKnight, ED_HERO_CLASSES.Rogue, ED_HERO_CLASSES.Sorceress);
		Build(game, "Floors/Dungeon", "Grunt1", "Grunt1", "Grunt1");
		Build(game, "Floors/Crypt", "Units/Skeleton1", "Units/Wretch1", "Units/Skeleton1");
		// Seven minutes of play lets the party clear the Dungeon and reach the Crypt, where each
		// hero must appear.
		HashSet<string> seen = Watch(420);
		Saw(seen,
			"Rune Knight:HeroAdvance", "Rune Knight:AbilityRuneKnightThunderstrike", "Rune Knight:AbilityRuneKnightConsumeRune",
			"Rogue:HeroFollow", "Rogue:HeroRoguePosition", "Rogue:AbilityRogueSneak", "Rogue:AbilityRogueGroupSneak",
			"Sorceress:HeroFollow", "Sorceress:HeroAssist", "Sorceress:AbilitySorceressSpeedBuff", "Sorceress:AbilitySorceressTeleport",
			"Haste", "Teleport", "Thunderstrike", "Consume Rune",
			"Rune Knight@Crypt", "Rogue@Crypt", "Sorceress@Crypt");
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void CreaturesAndTrapsFightWithTheirAbilities()
	{
		EDGame game = Play();
		game.GetHeroSpawner().SetHeroesManual(ED_HERO_CLASSES.Warrior, ED_HERO_CLASSES.Rogue, ED_HERO_CLASSES.Sorceress);
		// The Searing Cauldron is hired into region 0, so it is spawn 0.
		EDFloor dungeon = Build(game, "Floors/Dungeon", "Traps/SearingCauldron", "Creatures/Shaman1", "Creatures/Felid1");
		Build(game, "Floors/Crypt", "Creatures/Watcher1", "Creatures/PlagueBearer1");
		EDActorBase cauldron = dungeon.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns()[0];
		HashSet<string> seen = Watch(600);
		Saw(seen, "Felid:AbilityShieldBash", "Shield Bash", "Warrior:Stunned",
			"Shaman:AbilitySummonCreature", "Summon Spirit", "Shaman:Heal", "Shaman:ChanneledHeal",
			"Watcher:ChanneledProjectile", "Watcher:ChanneledAEDamage", "Watcher:ChanneledEffectAbility",
			"Plague Bearer:AbilitySpawnPoisonCloud", "Poison Cloud:EffectRange", "Rats!",
			"Searing Cauldron:Trap", "Blocked", "Shield Wall", "Spell Reflect");
		Assert.Contains(seen, s => s.StartsWith("Spirit:"));
		// A cooldown set above zero shows the trap's ability ran at least once.
		Assert.True(cauldron.GetComponent<EDActorAIAbilityTrapSearingCauldron>().coolDownUntil > 0);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void GatherersPlunderersInvadersAndPatrolsWorkForTheDungeonMaster()
	{
		EDGame game = Play();
		// With no heroes spawning, only the master's own units act on the floors.
		game.GetHeroSpawner().enabled = false;
		EDFloor crypt = Build(game, "Floors/Crypt", "Units/Ghoul1");
		EDFloor den = Build(game, "Floors/Den", "Units/Thief1", "Units/Raider1", "Units/Sentry1");
		float mana = game.statMana, town = game.statTownHealth;
		int gold = game.statGold;
		EDActorBase sentry = den.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns()[2];
		HashSet<EDFloor> patrolled = new HashSet<EDFloor>();
		// Records the sentry's floor each second; it must visit the Crypt at some point and be
		// back on the Den at the end.
		for (int t = 0; t < 120; t++) { PlayerLoop.Run(1); patrolled.Add(sentry.CurrentFloor()); }
		Assert.True(game.statMana > mana);
		// The mana label shows the value floored, e.g. 12.7 shown as "12".
		Assert.Equal(Mathf.FloorToInt(game.statMana).ToString(), GameScene.Text(UI + "controlbar/label-mana"));
		Assert.True(game.statGold > gold);
		Assert.True(game.statTownHealth < town);
		Assert.Equal(game.statTownHealth / game.statTownHealthMax, GameScene.Find(UI + "controlbar/gauge-town-health").transform.localScale.x, 3);
		Assert.Contains(crypt, patrolled);
		Assert.Equal(den, sentry.CurrentFloor());
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void AFallenHeroRespawnsWhenItsTimeRunsOutAtTheTierOfItsLevel()
	{
		EDGame game = Play();
		EDHeroSpawn spawn = game.GetHeroSpawner().GetHeroes()[0];
		// Each death raises the spawn's level by one, so the loop checks respawns at levels 2 and
		// 3.
		for (int level = 2; level <= 3; level++)
		{
			FirstHero(game).DealDamage(1000, ED_ACTOR_DEATH_SOURCES.Actor);
			Assert.True(RunUntil(() => spawn.state == ED_HERO_SPAWN_STATE.Dead, 11));
			Assert.Equal(level, spawn.level);
			// After 20 seconds the hero is still dead, yet it must be alive within 11 more, so the
			// respawn falls in that window.
			PlayerLoop.Run(20);
			Assert.Equal(ED_HERO_SPAWN_STATE.Dead, spawn.state);
			// The indicator's timer shows respawnAt truncated and padded to two digits, e.g. 7.9
			// as "07".
			Assert.Equal(((int)spawn.respawnAt).ToString("D2"), GameScene.Text(Indicator + "0/label-time"));
			Assert.True(RunUntil(() => spawn.state == ED_HERO_SPAWN_STATE.Alive, 11));
			Assert.EndsWith(level.ToString(), spawn.Actor.uid);
			Assert.Equal(level, spawn.Actor.StatLevel());
		}
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TappingADeadHerosIndicatorHurriesItsRespawnAndPaysABonus()
	{
		EDGame game = Play();
		EDHeroSpawn spawn = game.GetHeroSpawner().GetHeroes()[0];
		FirstHero(game).DealDamage(1000, ED_ACTOR_DEATH_SOURCES.Actor);
		Assert.True(RunUntil(() => spawn.state == ED_HERO_SPAWN_STATE.Dead, 11));
		int gold = game.statGold;
		GameScene.Tap(Indicator + "0");
		PlayerLoop.Run(0.1f);
		// The bonus is round(4 * (respawnTime - 1) / respawnTime); with a respawnTime of 30 that
		// is round(3.87) = 4.
		int bonus = Mathf.RoundToInt(2 * 2 * (game.GetHeroSpawner().respawnTime - 1) / game.GetHeroSpawner().respawnTime);
		Assert.Equal(gold + bonus, game.statGold);
		Assert.Contains(GameScene.Find(UI + "controlbar").GetComponentsInChildren<TextMesh>(), t => t.text == "+" + bonus);
		// After the tap the hero must be back within 1.5 seconds instead of waiting out its timer.
		Assert.True(RunUntil(() => spawn.state == ED_HERO_SPAWN_STATE.Alive, 1.5f));
		Assert.NotNull(GameObject.Find(Indicator + "0/icon-hero"));
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheReadyBehaviourOfHighestPriorityRunsAndWaitsOutItsCooldown()
	{
		EDGame game = Play();
		EDFloor floor = Build(game, "Floors/Dungeon", "Grunt1", "Creatures/Felid1");
		EDActorBase felid = floor.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns()[1];
		EDActorAI bash = felid.GetComponent<EDActorAIAbilityShieldBash>();
		PlayerLoop.Run(0.2f);
		// Before any hero arrives, the Felid idles.
		Assert.IsType<EDActorAIIdle>(felid.SelectedAI);
		EDActorHero hero = FirstHero(game);
		// The hero stands 0.8 to the right of the Felid with its AI off and melee immunity on, so
		// it stays put and survives while the Felid acts on it.
		hero.MoveToFloor(floor, felid.X() + 0.8f, 0.1f);
		hero.DisableAI();
		hero.state_immune_damage_melee = 1;
		Assert.True(RunUntil(() => felid.SelectedAI == bash, 2));
		Assert.True(RunUntil(() => felid.SelectedAI is EDActorAICombatMelee, 2));
		Assert.True(hero.IsStunned());
		// Checked to zero decimals: the Shield Bash cooldown ends about 15 seconds after use.
		Assert.Equal(Time.time + 15, bash.coolDownUntil, 0);
		// No second bash may come within 14 seconds, but one must come within the next 2, which
		// brackets the 15-second cooldown.
		Assert.False(RunUntil(() => felid.SelectedAI == bash, 14));
		Assert.True(RunUntil(() => felid.SelectedAI == bash, 2));
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void DamageIsDodgedWhileMovingStoppedByImmunityAndAShieldAndAnOverkillShakesTheCamera()
	{
		EDGame game = Play();
		game.GetHeroSpawner().SetHeroesManual(ED_HERO_CLASSES.Warrior, ED_HERO_CLASSES.Rogue, ED_HERO_CLASSES.Sorceress);
		// With upgradeToMid at 1 the first warrior spawns already upgraded, as the
		// "Heroes/Warrior2" uid shows.
		game.GetHeroSpawner().upgradeToMid = 1;
		EDActorHero warrior = FirstHero(game);
		EDActorBase master = game.DungeonMasterUnit();
		Assert.Equal("Heroes/Warrior2", warrior.uid);
		warrior.movementSpeed = 6;
		// A moving target dodges, so this first blow leaves health unchanged.
		warrior.MoveRelative(0.01f, 0);
		float health = warrior.StatHealth();
		warrior.DealDamage(1, ED_ACTOR_DEATH_SOURCES.Actor, master);
		Assert.Equal(health, warrior.StatHealth());
		warrior.movementSpeed = 0;
		PlayerLoop.Run(0.2f);
		// Blows without a damage type are stopped by melee immunity, while the Magic blow below
		// still costs 1 health.
		warrior.state_immune_damage_melee = 1;
		warrior.DealDamage(1, ED_ACTOR_DEATH_SOURCES.Actor, master);
		Assert.Equal(health, warrior.StatHealth());
		warrior.DealDamage(1, ED_ACTOR_DEATH_SOURCES.Spell, master, ED_DAMAGE_TYPE.Magic);
		Assert.Equal(health - 1, warrior.StatHealth());
		warrior.state_immune_damage_melee = 0;
		warrior.DealDamage(1, ED_ACTOR_DEATH_SOURCES.Actor, master);
		Assert.Equal(health - 2, warrior.StatHealth());
		// The second landed blow must bring up the warrior's shield block within a second; the
		// next blow is then blocked and health stays at health - 2.
		Assert.True(RunUntil(() => warrior.GetComponent<EDActorAIAbilityShieldBlock>().effectActive, 1));
		warrior.DealDamage(1, ED_ACTOR_DEATH_SOURCES.Actor, master);
		Assert.Equal(health - 2, warrior.StatHealth());
		PlayerLoop.Run(1);
		Assert.Subset(Watch(0.5f), new HashSet<string> { "Missed", "Immune", "Blocked", "-1" });
		// The camera shake stays off for ordinary hits and turns on only for the killing blow that
		// exceeds max health.
		Assert.False(Camera.main.GetComponent<EffectShake>().enabled);
		warrior.DealDamage(warrior.StatMaxHealth() + 1, ED_ACTOR_DEATH_SOURCES.Spell, master, ED_DAMAGE_TYPE.Magic);
		Assert.True(warrior.dead);
		Assert.True(Camera.main.GetComponent<EffectShake>().enabled);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheDungeonMasterRisesALevelForEveryThirdHeroKilled()
	{
		EDGame game = Play();
		EDActorDungeonMaster master = game.DungeonMasterUnit();
		float health = master.StatMaxHealth();
		// Iterates a snapshot list so the loop is not tied to the live dictionary while the game
		// runs between kills.
		foreach (EDHeroSpawn spawn in game.GetHeroSpawner().GetHeroes().Values.ToList())
		{
			// The level label must still read "Level 1" before each of the three kills.
			Assert.Equal("Level 1", GameScene.Text(UI + "controlbar/label-level"));
			Assert.True(RunUntil(() => spawn.Actor != null, 35));
			spawn.Actor.DealDamage(1000, ED_ACTOR_DEATH_SOURCES.Actor, master);
			PlayerLoop.Run(0.1f);
		}
		Assert.Equal(3, game.statHeroesKilled);
		Assert.Equal(2, game.PlayerLevel());
		Assert.Equal("Level 2", GameScene.Text(UI + "controlbar/label-level"));
		// Rising to level 2 doubles the master's max health.
		Assert.Equal(2 * health, master.StatMaxHealth());
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheScoreGrowsEveryThirtySecondsOfPlayButNotWhilePaused()
	{
		EDGame game = Play();
		int score = game.GetScore();
		// Two score steps fall in 61 seconds, at 30 and 60 seconds of play.
		PlayerLoop.Run(61);
		Assert.Equal(score + 2, game.GetScore());
		Assert.Equal((score + 2).ToString(), GameScene.Text(UI + "top-bar/label-score"));
		// The play button pauses; 60 paused seconds add nothing, and after unpausing, 30 seconds
		// add one step.
		GameScene.Tap(UI + "top-bar/button-play");
		PlayerLoop.Run(60);
		Assert.Equal(score + 2, game.GetScore());
		GameScene.Tap(UI + "top-bar/button-play");
		PlayerLoop.Run(30);
		Assert.Equal(score + 3, game.GetScore());
	}
	[Fact]
	public void ANearlyDeadRuneKnightConsumesItsIceRuneToStunTheCreaturesAround()
	{
		EDGame game = Play();
		game.GetHeroSpawner().SetHeroesManual(ED_HERO_CLASSES.RuneKnight, ED_HERO_CLASSES.Rogue, ED_HERO_CLASSES.Sorceress);
		EDFloor floor = Build(game, "Floors/Dungeon", "Grunt1", "Grunt1", "Grunt1");
		EDActorBase[] grunts = floor.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns();
		EDActorHero knight = FirstHero(game);
		// A fresh Rune Knight carries both an ice rune and a regeneration rune.
		Assert.True(knight.HasEffectByUID("rune-ice") && knight.HasEffectByUID("rune-regeneration"));
		knight.MoveToFloor(floor, grunts[1].X() - 1, 0.1f);
		knight.state_immune_damage_melee = 1;
		// Dropping the knight to 20% health with an unsourced Magic blow must make it consume the
		// ice rune within 3 seconds and stun the nearby grunt.
		knight.DealDamage(knight.StatMaxHealth() * 0.8f, ED_ACTOR_DEATH_SOURCES.Spell, null, ED_DAMAGE_TYPE.Magic);
		Assert.True(RunUntil(() => !knight.HasEffectByUID("rune-ice"), 3));
		Assert.True(grunts[1].IsStunned());
		float health = knight.StatHealth();
		// Its health must then rise within 6 seconds.
		Assert.True(RunUntil(() => knight.StatHealth() > health, 6));
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void AWarriorAloneOnAFloorChargesAcrossItStunningTheCreaturesItPasses()
	{
		EDGame game = Play();
		game.GetHeroSpawner().SetHeroesManual(ED_HERO_CLASSES.Warrior, ED_HERO_CLASSES.Rogue, ED_HERO_CLASSES.Sorceress);
		EDFloor floor = Build(game, "Floors/Dungeon", "Grunt1", "Grunt1", "Grunt1");
		EDActorBase[] grunts = floor.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns();
		EDActorHero warrior = FirstHero(game);
		// The warrior meets the three grunts on this floor; its charge must stun the two it
		// passes, grunts 1 and 2.
		Assert.True(RunUntil(() => warrior.SelectedAI is EDActorAIAbilityCharge, 30));
		Assert.Equal(floor, warrior.CurrentFloor());
		Assert.True(RunUntil(() => grunts[1].IsStunned() && grunts[2].IsStunned(), 10));
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void AWatchersShockwaveDealsItsMagicDamageToAllAroundOrToItsOneTarget()
	{
		EDGame game = Play();
		EDFloor crypt = Build(game, "Floors/Crypt", "Creatures/Watcher1");
		EDActorBase watcher = crypt.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns()[0];
		EDActorAIChanneledAEDamage shockwave = watcher.GetComponent<EDActorAIChanneledAEDamage>();
		EDActorHero hero = FirstHero(game);
		hero.DisableAI();
		List<ED_DAMAGE_TYPE> hits = new List<ED_DAMAGE_TYPE>();
		// Counts only hits from the watcher while the shockwave is its chosen behaviour, so other
		// attacks do not satisfy the check.
		hero.beforeDamage += (s, e) => { if (e.SourceActor == watcher && watcher.SelectedAI == shockwave) hits.Add(e.damageType); };
		foreach (bool single in new[] { false, true })
		{
			// Each mode is tried after the shockwave's cooldown is ready, and both must deal Magic
			// damage.
			shockwave.singleTarget = single;
			hits.Clear();
			Assert.True(RunUntil(shockwave.CoolDownReady, 20));
			hero.MoveToFloor(crypt, watcher.X() + 0.8f, 0.1f);
			Assert.True(RunUntil(() => hits.Count > 0, 5));
			Assert.Equal(ED_DAMAGE_TYPE.Magic, hits[0]);
		}
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void AnEffectMeantForTheCastersOwnGroupLandsOnAFriendNearby()
	{
		EDGame game = Play();
		game.GetHeroSpawner().enabled = false;
		EDFloor crypt = Build(game, "Floors/Crypt", "Creatures/Watcher1", "Units/Skeleton1");
		EDActorBase[] units = crypt.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns();
		// The watcher's ranged effect is pointed at its own group, so the skeleton placed 1 to its
		// right must be poisoned.
		units[0].GetComponent<EDActorAIEffectRange>().targetGroup = units[0].group;
		units[1].MoveToFloor(crypt, units[0].X() + 1, 0.1f);
		Assert.True(RunUntil(units[1].IsPoisoned, 10));
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void APlagueBearerHeldInOneRegionLeavesOnePoisonCloudThere()
	{
		EDGame game = Play();
		EDActorHero hero = FirstHero(game);
		// The hero stays still and cannot be hit in melee, so the bearer keeps fighting it in
		// region 0.
		hero.DisableAI();
		hero.SelectedAI.enabled = false;
		hero.state_immune_damage_melee = 1;
		EDFloor floor = Build(game, "Floors/Dungeon", "Creatures/PlagueBearer1");
		EDActorBase bearer = floor.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns()[0];
		// A chance of 100 makes the cloud ability always eligible; each finished cloud is counted
		// when the behaviour ends.
		bearer.GetComponent<EDActorAIAbilitySpawnPoisonCloud>().chance = 100;
		List<EDActorAI> clouds = new List<EDActorAI>();
		bearer.onAIEnd += (s, e) => { if (e.ai is EDActorAIAbilitySpawnPoisonCloud) clouds.Add(e.ai); };
		hero.MoveToFloor(floor, bearer.X() - 1.3f, 0.1f);
		Assert.True(RunUntil(() => clouds.Count == 1, 2));
		// Over 25 more seconds no second cloud may appear while the bearer stays in region 0.
		PlayerLoop.Run(25);
		Assert.Single(clouds);
		Assert.Equal(floor, bearer.CurrentFloor());
		Assert.Equal(0, bearer.CurrentRegion());
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void AContactTriggerForBothGroupsFiresOnAHeroThatComesClose()
	{
		EDGame game = Play();
		GameObject template = Resources.Load("Grunt1") as GameObject;
		// The Grunt1 template is changed before Build, so the grunt spawned from it carries the
		// contact trigger.
		template.GetComponent<EDActorBase>().track_contacts = true;
		EDActorAIEffectOnEvent contact = template.AddComponent<EDActorAIEffectOnEvent>();
		contact.triggerContact = true;
		contact.contactGroup = ED_ACTOR_GROUPS.Both;
		contact.targetType = ED_EFFECT_TARGETS.EventTarget;
		contact.effects = new[] { new EDActorEffectPrefab { uid = "contact", effectType = ED_ACTOR_EFFECTS.Stun, duration = 1 } };
		EDFloor floor = Build(game, "Floors/Dungeon", "Grunt1");
		EDActorBase grunt = floor.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns()[0];
		EDActorHero hero = FirstHero(game);
		// Placing the hero 0.3 from the grunt must apply the "contact" stun within a second.
		hero.MoveToFloor(floor, grunt.X() + 0.3f, 0.1f);
		Assert.True(RunUntil(() => hero.HasEffectByUID("contact"), 1));
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void AStealthedSorceressAssistsOneFightingHeroAfterAnother()
	{
		EDGame game = Play();
		game.GetHeroSpawner().SetHeroesManual(ED_HERO_CLASSES.Warrior, ED_HERO_CLASSES.Rogue, ED_HERO_CLASSES.Sorceress);
		EDFloor floor = Build(game, "Floors/Dungeon", "Grunt1", "Grunt1", "Grunt1");
		EDActorBase[] grunts = floor.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns();
		Dictionary<int, EDHeroSpawn> spawns = game.GetHeroSpawner().GetHeroes();
		// Grunts and heroes are made immune, so no one dies and the fight goes on while the
		// sorceress moves.
		foreach (EDActorBase grunt in grunts) grunt.state_immune_damage_melee = 1;
		// The assignment inside the condition makes each hero immune once it has an actor, and &&
		// skips it before then; its value 1 > 0 is always true, so the wait is only for all three
		// heroes.
		Assert.True(RunUntil(() => spawns.Values.All(s => s.Actor != null && (s.Actor.state_immune_damage_melee = s.Actor.state_immune_damage_range = 1) > 0), 120));
		EDActorHero[] heroes = spawns.Values.Select(s => s.Actor).ToArray();
		EDActorHero sorceress = heroes.First(h => h.heroClass == ED_HERO_CLASSES.Sorceress);
		// The warrior fights at grunt 2 and the rogue at grunt 0, with the stealthed sorceress
		// starting at grunt 0.
		heroes.First(h => h.heroClass == ED_HERO_CLASSES.Warrior).MoveToFloor(floor, grunts[2].X() - 0.5f, 0.1f);
		heroes.First(h => h.heroClass == ED_HERO_CLASSES.Rogue).MoveToFloor(floor, grunts[0].X() + 0.5f, 0.1f);
		sorceress.MoveToFloor(floor, grunts[0].X(), 0.1f);
		sorceress.AddEffect(new EDActorEffectPrefab { effectType = ED_ACTOR_EFFECTS.Stealth, duration = 60 }.SpawnEffect(sorceress));
		// The sorceress must reach grunt 2 and then come back to grunt 0, within 1.5 of each,
		// showing it assists one fighting hero after another.
		Assert.True(RunUntil(() => sorceress.GetActorDistanceX(grunts[2]) < 1.5f, 10));
		Assert.True(RunUntil(() => sorceress.GetActorDistanceX(grunts[0]) < 1.5f, 10));
		Assert.Empty(PlayerLoop.Errors);
	}
}
