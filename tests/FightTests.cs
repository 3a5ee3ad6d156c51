using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The heroes and the fight: hero waves, combat, hero and creature abilities, the economy, and their rules
public class FightTests
{
	const string UI = "Main Camera/UI/";
	const string Indicator = UI + "controlbar/hero-indicator-";

	static EDGame Play()
	{
		EDGame game = GameScene.Start(2f);
		GameScene.Tap(UI + "instructions/button-ok");
		PlayerLoop.Run(0.2f);
		return game;
	}

	static bool RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 0.25f) PlayerLoop.Run(0.25f);
		return done();
	}

	// A floor built, and its regions hired, through the handlers the construct and hire screens reach
	static EDFloor Build(EDGame game, string floor, params string[] units)
	{
		game.IncreaseStatGold(500);
		EDFloor f = game.ConstructFloor(Resources.Load(floor) as GameObject);
		EDFloorBehaviourUnits b = f.GetComponent<EDFloorBehaviourUnits>();
		for (int r = 0; r < units.Length; r++)
			b.SetCurrentSpawn(f.SetActorSpawn(Resources.Load(units[r]) as GameObject, r), true, true);
		return f;
	}

	static List<EDActorBase> Actors()
	{
		return PlayerLoop.Roots.SelectMany(g => g.GetComponentsInChildren<EDActorBase>()).ToList();
	}

	// "Name:Behaviour" for each behaviour an actor chose while the game ran, and the action texts shown
	static HashSet<string> Watch(float seconds)
	{
		HashSet<string> seen = new HashSet<string>();
		for (float t = 0; t < seconds; t += 0.1f)
		{
			PlayerLoop.Run(0.1f);
			foreach (EDActorBase a in Actors())
			{
				if (a.SelectedAI != null) seen.Add(a.name + ":" + a.SelectedAI.GetType().Name.Substring(9));
				if (a is EDActorHero && a.CurrentFloor() != null) seen.Add(a.name + "@" + a.CurrentFloor().name);
			}
			foreach (TextMesh text in PlayerLoop.Roots.SelectMany(g => g.GetComponentsInChildren<TextMesh>()))
				if (text.name.StartsWith("ActionText")) seen.Add(text.text);
		}
		return seen;
	}

	static void Saw(HashSet<string> seen, params string[] wanted)
	{
		Assert.Equal("", string.Join(", ", wanted.Except(seen)));
	}

	static void TapAt(Component c)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(c.GetComponent<Collider2D>().bounds.center);
		PlayerLoop.Tap(p.x, p.y);
		PlayerLoop.Run(0.2f);
	}

	static EDActorHero Hero(string prefab, EDFloor floor, float x)
	{
		EDActorHero hero = (UnityEngine.Object.Instantiate(Resources.Load(prefab)) as GameObject).GetComponent<EDActorHero>();
		hero.MoveToFloor(floor, x, 0.1f);
		return hero;
	}

	[Fact]
	public void HeroesWalkDownToTheLairDieAndReturnAStepStronger()
	{
		EDGame game = Play();
		Dictionary<int, EDHeroSpawn> spawns = game.GetHeroSpawner().GetHeroes();
		Assert.NotNull(GameObject.Find(Indicator + "0/icon-unknown"));
		Assert.True(RunUntil(() => spawns[0].Actor != null, 40));
		EDActorHero first = spawns[0].Actor;
		Assert.Equal(game.Overworld, first.CurrentFloor());
		Assert.NotNull(GameObject.Find(Indicator + "0/icon-hero"));
		Assert.True(RunUntil(() => first.CurrentFloor() == game.Lair, 60));
		Assert.NotNull(GameObject.Find(Indicator + "0/warning"));

		Func<EDHeroSpawn> dead = () => spawns.Values.FirstOrDefault(s => s.state == ED_HERO_SPAWN_STATE.Dead && s.level == 2);
		Assert.True(RunUntil(() => dead() != null, 150));
		EDHeroSpawn fallen = dead();
		Assert.Equal(1, game.statHeroesKilled);
		Assert.NotNull(GameObject.Find(Indicator + fallen.source + "/icon-dead"));
		Assert.True(RunUntil(() => fallen.state == ED_HERO_SPAWN_STATE.Alive, 31));
		EDActorHero back = fallen.Actor;
		Assert.EndsWith("2", back.uid);
		Assert.Equal(2, back.StatLevel());
		Assert.Equal(game.Overworld, back.CurrentFloor());
		Assert.NotNull(GameObject.Find(Indicator + fallen.source + "/icon-hero"));

		PlayerLoop.Run(2f);
		TapAt(back);
		Assert.Equal(back.name, GameScene.Find(UI + "hero-info/HeroInfoPanel(Clone)/label-name").GetComponent<TextMesh>().text);
		Assert.Equal("Level 2", GameScene.Find(UI + "hero-info/HeroInfoPanel(Clone)/label-level").GetComponent<TextMesh>().text);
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
		for (float t = 0; t < 150 && game.statHeroesKilled == 0; t += 1) seen.UnionWith(Watch(1));
		Assert.Equal(1, game.statHeroesKilled);
		Assert.Contains(blows, e => e.damageType == ED_DAMAGE_TYPE.Melee);
		Assert.Contains(blows, e => e.damageType == ED_DAMAGE_TYPE.Ranged);
		Assert.Contains(seen, s => s.StartsWith("-"));
		Assert.Contains("Missed", seen);
		float health = master.StatHealth() / master.StatMaxHealth();
		Assert.True(health < 1);
		Assert.Equal(health, GameScene.Find(UI + "controlbar/gauge-health").transform.localScale.x, 3);
		EDActorHero fallen = Actors().OfType<EDActorHero>().First(h => h.dead);
		Assert.Equal(ED_UNIT_ANIMATIONS.Death, (ED_UNIT_ANIMATIONS)fallen.Visual().VisualId());
		Assert.Contains("+" + 2 * (2 + fallen.StatLevel()), seen);
		Assert.Empty(PlayerLoop.Errors);
	}
	[Fact]
	public void ThePartyAdvancesFollowsFlanksAndUsesItsClassAbilitiesDownTheFloors()
	{
		EDGame game = Play();
		game.GetHeroSpawner().SetHeroesManual(ED_HERO_CLASSES.RuneKnight, ED_HERO_CLASSES.Rogue, ED_HERO_CLASSES.Sorceress);
		Build(game, "Floors/Dungeon", "Grunt1", "Grunt1", "Grunt1");
		Build(game, "Floors/Crypt", "Units/Skeleton1", "Units/Wretch1", "Units/Skeleton1");
		HashSet<string> seen = Watch(300);
		Saw(seen,
			"Rune Knight:HeroAdvance", "Rune Knight:AbilityRuneKnightThunderstrike", "Rune Knight:AbilityRuneKnightConsumeRune",
			"Rogue:HeroFollow", "Rogue:HeroRoguePosition", "Rogue:AbilityRogueSneak", "Rogue:AbilityRogueGroupSneak",
			"Sorceress:HeroFollow", "Sorceress:AbilitySorceressSpeedBuff", "Sorceress:AbilitySorceressTeleport", "Haste",
			"Rune Knight@Crypt", "Rogue@Crypt", "Sorceress@Crypt");
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void CreaturesAndTrapsFightWithTheirAbilities()
	{
		EDGame game = Play();
		EDFloor dungeon = Build(game, "Floors/Dungeon", "Traps/SearingCauldron", "Creatures/Felid1", "Creatures/Shaman1");
		Build(game, "Floors/Crypt", "Creatures/Watcher1", "Creatures/PlagueBearer1");
		EDActorBase cauldron = dungeon.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns()[0];
		HashSet<string> seen = Watch(400);
		Saw(seen,
			"Felid:AbilityShieldBash", "Shield Bash", "Warrior:Stunned",
			"Shaman:AbilitySummonCreature", "Spirit:MoveTowardsActor", "Shaman:Heal", "Shaman:ChanneledHeal", "Shaman:Leap",
			"Watcher:ChanneledProjectile", "Watcher:ChanneledAEDamage", "Watcher:ChanneledEffectAbility",
			"Plague Bearer:AbilitySpawnPoisonCloud", "Poison Cloud:EffectRange", "Rats!",
			"Searing Cauldron:Trap");
		Assert.True(cauldron.GetComponent<EDActorAIAbilityTrapSearingCauldron>().coolDownPeriod > 0);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void GatherersPlunderersInvadersAndPatrolsWorkForTheDungeonMaster()
	{
		EDGame game = Play();
		game.GetHeroSpawner().enabled = false;
		EDFloor crypt = Build(game, "Floors/Crypt", "Units/Ghoul1");
		EDFloor den = Build(game, "Floors/Den", "Units/Thief1", "Units/Raider1", "Units/Sentry1");
		float mana = game.statMana, town = game.statTownHealth;
		int gold = game.statGold;
		EDActorBase sentry = den.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns()[2];
		HashSet<EDFloor> patrolled = new HashSet<EDFloor>();
		for (int t = 0; t < 120; t++) { PlayerLoop.Run(1); patrolled.Add(sentry.CurrentFloor()); }
		Assert.True(game.statMana > mana);
		Assert.Equal(Mathf.FloorToInt(game.statMana).ToString(), GameScene.Find(UI + "controlbar/label-mana").GetComponent<TextMesh>().text);
		Assert.True(game.statGold > gold);
		Assert.True(game.statTownHealth < town);
		Assert.Equal(game.statTownHealth / game.statTownHealthMax, GameScene.Find(UI + "controlbar/gauge-town-health").transform.localScale.x, 3);
		Assert.Contains(crypt, patrolled);
		Assert.Equal(den, sentry.CurrentFloor());
		Assert.Empty(PlayerLoop.Errors);
	}
}
