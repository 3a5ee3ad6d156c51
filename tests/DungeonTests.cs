/*
 * Plays the building screens as a player would. Play starts a game through GameScene.Start(2f) and
 * closes the instructions. Tap and TapAt press a UI path or an object's projected centre and then
 * wait 0.2 s. Build, Hire and OpenConstruct chain those taps into opening the bedrock's construct
 * panel or a spiral's hire panel. Results come back from the game's stats, floor list and current
 * spawns, from labels, and from Notice. StoreCompletesPurchase answers a purchase by calling the
 * handler held in a private static field of the billing manager.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Building the dungeon: floors, locked floors, bedrock specials, creatures, traps, bosses
public class DungeonTests
{
	const string UI = "Main Camera/UI/";

	static EDGame Play()
	{
		EDGame game = GameScene.Start(2f);
		Tap("instructions/button-ok");
		return game;
	}

	// A tap on a visible object, then a moment as a player takes before the next one
	static void Tap(string path)
	{
		GameScene.Tap(UI + path);
		PlayerLoop.Run(0.2f);
	}

	static void TapAt(Component c)
	{
		// Actors are hit at their collider bounds centre, anything else at its renderer bounds
		// centre, projected through the main camera.
		Bounds b = c is EDActorBase ? c.GetComponent<Collider2D>().bounds : c.GetComponent<Renderer>().bounds;
		Vector3 p = Camera.main.WorldToScreenPoint(b.center);
		PlayerLoop.Tap(p.x, p.y);
		PlayerLoop.Run(0.2f);
	}

	static string Notice()
	{
		string s = "";
		// All label texts under the bar are joined, so a message is found whichever label holds
		// it.
		foreach (TextMesh t in GameScene.Find(UI + "controlbar/notify").GetComponentsInChildren<TextMesh>()) s += t.text;
		return s;
	}

	static void OpenConstruct(EDGame game)
	{
		TapAt(game.GetFloors().Find(f => f.floorType == ED_FLOOR_TYPES.Bedrock).transform.Find("label"));
	}

	static EDFloor Build(EDGame game, int button)
	{
		OpenConstruct(game);
		Tap("construct-floor/scroll/construct-" + button);
		Tap("construct-floor/button-ok");
		// The floor is read back whether or not the build went through, so a refused build returns
		// the floor that was already bottom.
		return game.BottomConstructedFloor();
	}

	static EDSpawnSpiral Spiral(EDFloor floor, int region)
	{
		// Regions index the spirals in the order GetComponentsInChildren returns them.
		return floor.GetComponentsInChildren<EDSpawnSpiral>()[region];
	}

	static EDActorBase Hire(EDFloor floor, int region, string panel)
	{
		TapAt(Spiral(floor, region));
		Tap("hire-unit/" + panel);
		// Null when nothing has spawned in the region, as after a refused hire; tests compare it
		// with == null.
		return floor.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns()[region];
	}

	// The store's answer to a purchase it completed, handed to the handler the game registers with the billing plug-in
	static void StoreCompletesPurchase(string id)
	{
		System.Action<UM_PurchaseResult> finished = (System.Action<UM_PurchaseResult>)typeof(UM_InAppPurchaseManager)
			.GetField("OnPurchaseFlowFinishedAction", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		// A successful result for the given product id reaches the handler as if the store had
		// taken payment.
		finished(new UM_PurchaseResult() { isSuccess = true, product = new UM_InAppProduct() { id = id } });
	}

	[Fact]
	public void TappingTheBedrockBuildsTheChosenFloorAboveTheLair()
	{
		EDGame game = Play();
		int score = game.GetScore();
		OpenConstruct(game);
		Tap("construct-floor/scroll/construct-2");
		Assert.Equal("Crypt", GameScene.Text(UI + "construct-floor/label-name"));
		Tap("construct-floor/button-creatures");
		Assert.Equal("Skeleton", GameScene.Text(UI + "construct-floor/floor-info/tier-1/creature-0/label-name"));
		Tap("construct-floor/floor-info/tab-tier-3");
		Assert.Equal("Wretched Lord", GameScene.Text(UI + "construct-floor/floor-info/tier-3/creature-1/label-name"));
		Tap("construct-floor/floor-info/tab-traps");
		Assert.Equal("Searing Cauldron", GameScene.Text(UI + "construct-floor/floor-info/traps/creature-0/label-name"));
		Tap("construct-floor/floor-info/tab-bosses");
		Assert.Equal("Skeleton King", GameScene.Text(UI + "construct-floor/floor-info/bosses/creature-1/label-name"));
		Tap("construct-floor/button-ok");

		List<EDFloor> floors = game.GetFloors();
		// The new floor goes between the overworld and the bedrock, which stays above the lair.
		Assert.Equal(new[] { ED_FLOOR_TYPES.Overworld, ED_FLOOR_TYPES.Normal, ED_FLOOR_TYPES.Bedrock, ED_FLOOR_TYPES.Lair }, floors.ConvertAll(f => f.floorType));
		Assert.Equal("Crypt", floors[1].name);
		// A new game holds 35 gold, as the locked-floor test shows, so 32 left means the Crypt
		// cost 3.
		Assert.Equal(32, game.statGold);
		Assert.Equal("32", GameScene.Text(UI + "controlbar/label-gold"));
		Assert.Equal(1, game.statFloorsBuilt);
		Assert.True(game.GetScore() > score);
		Assert.Null(GameObject.Find(UI + "construct-floor"));
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void AFloorWithFewerCreaturesLeavesNoCreatureFromTheFloorShownBefore()
	{
		EDGame game = Play();
		OpenConstruct(game);
		Tap("construct-floor/scroll/construct-2");
		Tap("construct-floor/button-creatures");
		GameObject last = GameScene.Find(UI + "construct-floor/floor-info/tier-1/creature-3");
		Assert.Single(last.GetComponentsInChildren<EDUnitBase>());
		Tap("construct-floor/button-creatures");
		Tap("construct-floor/scroll/construct-1");
		Tap("construct-floor/button-creatures");
		Assert.Equal("Enforcer", GameScene.Text(UI + "construct-floor/floor-info/tier-1/creature-2/label-name"));
		// The Crypt's fourth tier-1 slot had a creature. The floor shown next fills fewer slots,
		// so that slot must be emptied.
		Assert.Empty(last.GetComponentsInChildren<EDUnitBase>());
	}

	[Fact]
	public void BuildingWithTooLittleGoldIsRefused()
	{
		EDGame game = Play();
		game.IncreaseStatGold(-game.statGold + 2);
		Build(game, 0);
		Assert.Equal(3, game.GetFloors().Count);
		Assert.Equal(2, game.statGold);
		Assert.Contains("Not enough Gold!", Notice());
	}

	[Fact]
	public void ALockedFloorAsksToBuyAndStaysLockedWhenTheStoreTakesNoPayment()
	{
		EDGame game = Play();
		OpenConstruct(game);
		Tap("construct-floor/scroll/construct-1");
		Assert.Equal("Unlock", GameScene.Text(UI + "construct-floor/button-ok/label"));
		Tap("construct-floor/button-ok");
		PlayerLoop.Tap(740, 940);
		Assert.NotNull(GameObject.Find(UI + "confirm-iap"));
		Assert.Equal("Arcane Sanctum", GameScene.Text(UI + "construct-floor/label-name"));
		// With no payment taken, the button stays locked with its lock icon and no busy overlay.
		// Another OK asks to buy again, and nothing is built or charged.
		Tap("confirm-iap/button-ok");
		PlayerLoop.Run(0.5f);
		Assert.True(GameScene.Find(UI + "construct-floor/scroll/construct-1").GetComponent<EDUIConstructFloorButton>().locked);
		Assert.NotNull(GameObject.Find(UI + "construct-floor/scroll/construct-1/lock"));
		Assert.Null(GameObject.Find(UI + "busy"));
		Tap("construct-floor/button-ok");
		Assert.NotNull(GameObject.Find(UI + "confirm-iap"));
		Assert.Equal(3, game.GetFloors().Count);
		Assert.Equal(35, game.statGold);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void APaidPurchaseUnlocksTheFloorForBuilding()
	{
		EDGame game = Play();
		OpenConstruct(game);
		Tap("construct-floor/scroll/construct-1");
		StoreCompletesPurchase("floor.arcane-sanctum");
		Assert.Contains("Purchase Successful", Notice());
		Assert.True(game.GetIAPManager().CachePurchaseExists("floor.arcane-sanctum"));
		Tap("construct-floor/button-cancel");
		OpenConstruct(game);
		Assert.False(GameScene.Find(UI + "construct-floor/scroll/construct-1").GetComponent<EDUIConstructFloorButton>().locked);
		Tap("construct-floor/scroll/construct-1");
		Assert.Equal("Build", GameScene.Text(UI + "construct-floor/button-ok/label"));
		Tap("construct-floor/button-ok");
		Assert.Equal("Arcane Sanctum", game.GetFloors()[1].name);
		Assert.Empty(PlayerLoop.Errors);
	}

	static void SetSpecials(EDGame game, ED_BEDROCK_TYPES type)
	{
		Dictionary<int, ED_BEDROCK_TYPES> special = new Dictionary<int, ED_BEDROCK_TYPES>();
		// Every key from 0 to 11 maps to the same type, so whichever key the game looks up in that
		// range gives it.
		for (int i = 0; i < 12; i++) special[i] = type;
		game.GetComponent<EDBedrockManager>().SetSpecialFloors(special);
	}

	[Fact]
	public void AFloorBuiltOnAGoldVeinYieldsGoldAndShowsItsIcon()
	{
		EDGame game = Play();
		SetSpecials(game, ED_BEDROCK_TYPES.GoldVein);
		Build(game, 0);
		// After a first floor, the bedrock's label names the special. The floor built next carries
		// the GoldVein type, its effect component and an icon sprite.
		Assert.Equal("GoldVein", game.GetFloors()[2].transform.Find("label").GetComponent<TextMesh>().text);
		EDFloor floor = Build(game, 2);
		Assert.Equal(ED_BEDROCK_TYPES.GoldVein, floor.bedrockType);
		Assert.NotNull(floor.GetComponent<EDFloorBedrockEffectGoldVein>());
		Assert.NotNull(floor.transform.Find("label/icon").GetComponent<SpriteRenderer>().sprite);
		int gold = game.statGold;
		PlayerLoop.Run(31f);
		// 31 seconds must add at least 10 gold; the message shows before and after on failure.
		Assert.True(game.statGold >= gold + 10, gold + " -> " + game.statGold);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void CreaturesHiredOnAnIronDepositTakeLessDamage()
	{
		EDGame game = Play();
		game.IncreaseStatGold(100);
		SetSpecials(game, ED_BEDROCK_TYPES.IronDeposit);
		Build(game, 0);
		EDActorBase skeleton = Hire(Build(game, 2), 1, "panel-0");
		float health = skeleton.StatHealth();
		skeleton.DealDamage(4, ED_ACTOR_DEATH_SOURCES.Actor);
		// On an IronDeposit floor, a hit of 4 costs 3 health, compared to three decimal places.
		Assert.Equal(health - 3, skeleton.StatHealth(), 3);
	}

	[Fact]
	public void TappingASpiralHiresACreatureIntoItsRegion()
	{
		EDGame game = Play();
		EDFloor floor = Build(game, 2);
		TapAt(Spiral(floor, 1));
		Assert.Equal("Skeleton", GameScene.Text(UI + "hire-unit/panel-0/label-name"));
		Assert.Equal("8", GameScene.Text(UI + "hire-unit/panel-0/label-cost"));
		Assert.Equal("Ghoul", GameScene.Text(UI + "hire-unit/panel-2/label-name"));
		Tap("hire-unit/panel-0");

		EDActorBase skeleton = floor.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns()[1];
		Assert.Equal("Units/Skeleton1", skeleton.uid);
		Assert.Equal(floor, skeleton.CurrentFloor());
		Assert.Equal(1, skeleton.Home.region);
		Assert.False(Spiral(floor, 1).renderer.enabled);
		// The skeleton's cost of 8 takes gold from 32 to 24. Its spiral is hidden while it
		// occupies the region.
		Assert.Equal(24, game.statGold);
		Assert.Equal(1, game.statCreaturesHired);
		Assert.Null(GameObject.Find(UI + "hire-unit"));
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void HiringWithTooLittleGoldIsRefused()
	{
		EDGame game = Play();
		EDFloor floor = Build(game, 2);
		// 5 gold is below the skeleton's 8, so nothing spawns, nothing is charged and the spiral
		// stays.
		game.IncreaseStatGold(-game.statGold + 5);
		Assert.True(Hire(floor, 0, "panel-0") == null);
		Assert.Equal(5, game.statGold);
		Assert.True(Spiral(floor, 0).renderer.enabled);
		Assert.Contains("Not enough Gold!", Notice());
	}

	[Fact]
	public void ADeadCreatureRespawnsInItsRegionAndANextHireTakesItsPlace()
	{
		EDGame game = Play();
		game.GetComponent<EDHeroSpawner>().enabled = false;
		game.IncreaseStatGold(100);
		EDFloor floor = Build(game, 2);
		EDActorBase skeleton = Hire(floor, 2, "panel-0");
		skeleton.DealDamage(1000, ED_ACTOR_DEATH_SOURCES.Actor);
		// 10.5 s after death the skeleton is destroyed and its spiral returns. A new hire takes 12
		// gold at once, but its Wretch only appears within the next 10 s.
		PlayerLoop.Run(10.5f);
		Assert.True(skeleton == null);
		Assert.True(Spiral(floor, 2).renderer.enabled);
		int gold = game.statGold;
		EDActorBase none = Hire(floor, 2, "panel-1");
		Assert.True(none == null);
		Assert.Equal(gold - 12, game.statGold);
		PlayerLoop.Run(10f);
		EDActorBase next = floor.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns()[2];
		Assert.Equal("Units/Wretch1", next.uid);
		Assert.Equal(2, next.Home.region);

		next.DealDamage(1000, ED_ACTOR_DEATH_SOURCES.Actor);
		// A hired Wretch that dies comes back alive in its region within 20.5 s, with no second
		// charge.
		PlayerLoop.Run(20.5f);
		EDActorBase again = floor.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns()[2];
		Assert.Equal("Units/Wretch1", again.uid);
		Assert.False(again.dead);
		Assert.Equal(gold - 12, game.statGold);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void ATrapIsPlacedFromTheHireScreenAndDismissedForChaosOrbs()
	{
		EDGame game = Play();
		EDFloor floor = Build(game, 2);
		EDActorBase trap = Hire(floor, 0, "panel-trap");
		Assert.Equal("Traps/SearingCauldron", trap.uid);
		// The trap costs 15, taking gold from 32 to 17.
		Assert.Equal(17, game.statGold);

		EDHeroTrapMemoryManager memory = game.GetHeroTrapMemoryManager();
		// A warrior trap memory of 0.9 for this level is set so dismissal can be seen to clear it.
		// Two chaos orbs exactly pay the cost of 2.
		memory.GetHeroTrapMemory(ED_HERO_CLASSES.Warrior).Set(floor.level, 0.9f);
		game.IncreaseStatCrystals(2);
		TapAt(trap);
		Assert.Equal("2", GameScene.Text(UI + "manage-trap/label-cost"));
		Tap("manage-trap/button-dismiss");
		Assert.Equal(0, game.statCrystals);
		Assert.True(trap.dead);
		Assert.Equal(0f, memory.GetHeroTrapMemory(ED_HERO_CLASSES.Warrior).GetHeroTrapMemoryItem(floor.level).strength);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void AFloorTakesNoMoreTrapsThanItsLimit()
	{
		EDGame game = Play();
		game.IncreaseStatGold(100);
		EDFloor floor = Build(game, 2);
		Hire(floor, 0, "panel-trap");
		int gold = game.statGold;
		Assert.True(Hire(floor, 1, "panel-trap") == null);
		// The second trap is refused with the limit notice, and no gold is taken.
		Assert.Equal(gold, game.statGold);
		Assert.Contains("Only 1 trap(s) are allowed on this floor", Notice());
	}

	[Fact]
	public void DismissingATrapWithoutChaosOrbsIsRefused()
	{
		EDGame game = Play();
		EDFloor floor = Build(game, 2);
		EDActorBase trap = Hire(floor, 0, "panel-trap");
		TapAt(trap);
		// A new game has no chaos orbs, so dismissal is refused and the trap lives.
		Tap("manage-trap/button-dismiss");
		Assert.False(trap.dead);
		Assert.Contains("Not enough chaos orbs", Notice());
	}

	[Fact]
	public void TappingACreatureUpgradesItThenDismissesItWithLightning()
	{
		EDGame game = Play();
		game.IncreaseStatGold(100);
		EDFloor floor = Build(game, 2);
		EDActorBase skeleton = Hire(floor, 1, "panel-0");
		TapAt(skeleton);
		Assert.Equal("Skeleton Warrior", GameScene.Text(UI + "manage-unit/label-upgrade-name"));
		int cost = int.Parse(GameScene.Text(UI + "manage-unit/label-upgrade-cost"));
		int gold = game.statGold;
		Tap("manage-unit/button-upgrade");
		PlayerLoop.Run(0.2f);
		EDActorBase upgraded = floor.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns()[1];
		Assert.True(skeleton == null);
		Assert.Equal("Units/Skeleton2", upgraded.uid);
		// The price read from the label is exactly what is charged, and Skeleton2 replaces the old
		// skeleton in region 1.
		Assert.Equal(gold - cost, game.statGold);

		TapAt(upgraded);
		Tap("manage-unit/button-dismiss");
		Assert.False(upgraded.dead);
		// Dismissal takes effect after a delay: the creature is alive at once and dead after 3 s.
		// 21 s later its region is empty with the spiral shown, so it does not respawn.
		PlayerLoop.Run(3f);
		Assert.True(upgraded.dead);
		PlayerLoop.Run(21f);
		Assert.True(floor.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns()[1] == null);
		Assert.True(Spiral(floor, 1).renderer.enabled);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void TheDismissedCreatureDiesThoughAnotherIsOpenedBeforeTheLightningEnds()
	{
		EDGame game = Play();
		game.GetComponent<EDHeroSpawner>().enabled = false;
		game.IncreaseStatGold(100);
		EDFloor floor = Build(game, 2);
		EDActorBase dismissed = Hire(floor, 0, "panel-0");
		EDActorBase kept = Hire(floor, 2, "panel-0");
		TapAt(dismissed);
		Tap("manage-unit/button-dismiss");
		// Opening another creature's panel during those 3 s must neither cancel the dismissal nor
		// strike the kept creature.
		TapAt(kept);
		Assert.False(dismissed.dead);
		PlayerLoop.Run(3f);
		Assert.True(dismissed.dead);
		Assert.False(kept.dead);
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void ABossOfferIsHiredOntoTheFloor()
	{
		EDGame game = Play();
		game.IncreaseStatGold(100);
		EDFloor floor = Build(game, 2);
		// Two minutes of play bring the boss offer button to the control bar.
		PlayerLoop.Run(120f);
		Tap("controlbar/button-hire-boss");
		EDUIHireBoss screen = GameScene.Find(UI + "hire-boss").GetComponent<EDUIHireBoss>();
		string name = screen.pendingSpawn.actor.GetComponent<EDActorBoss>().name;
		Assert.Equal(name, GameScene.Text(UI + "hire-boss/label-name"));
		int cost = int.Parse(GameScene.Text(UI + "hire-boss/label-cost"));
		int gold = game.statGold;
		Tap("hire-boss/button-ok");

		// The paid boss spawns in the floor's centre region, the floor records it, the hire is
		// counted and the offer button goes.
		EDActorBase boss = floor.GetComponent<EDFloorBehaviourUnits>().GetCurrentSpawns()[floor.GetCenterRegion()];
		Assert.IsType<EDActorBoss>(boss);
		Assert.Equal(name, boss.name);
		Assert.True(floor.GetComponent<EDFloorBehaviourUnits>().hasBoss);
		Assert.Equal(gold - cost, game.statGold);
		Assert.Equal(1, game.statBossesHired);
		Assert.Null(GameObject.Find(UI + "controlbar/button-hire-boss"));
		Assert.Empty(PlayerLoop.Errors);
	}

	[Fact]
	public void ABossOfferCanBeDelayedThenRefused()
	{
		EDGame game = Play();
		game.IncreaseStatGold(100);
		EDFloor floor = Build(game, 2);
		PlayerLoop.Run(120f);
		Tap("controlbar/button-hire-boss");
		// Delay closes the screen but keeps the button for another tap; cancel removes the button
		// without hiring.
		Tap("hire-boss/button-delay");
		Assert.Null(GameObject.Find(UI + "hire-boss"));
		Tap("controlbar/button-hire-boss");
		Tap("hire-boss/button-cancel");
		Assert.Null(GameObject.Find(UI + "controlbar/button-hire-boss"));
		Assert.False(floor.GetComponent<EDFloorBehaviourUnits>().hasBoss);
		Assert.Equal(0, game.statBossesHired);
	}

	[Fact]
	public void ABossIsOfferedOnlyForAFloorThatHasNone()
	{
		EDGame game = Play();
		game.GetComponent<EDHeroSpawner>().enabled = false;
		game.IncreaseStatGold(1000);
		Build(game, 2);
		Build(game, 2);
		PlayerLoop.Run(120f);
		Tap("controlbar/button-hire-boss");
		EDFloor lair = GameScene.Find(UI + "hire-boss").GetComponent<EDUIHireBoss>().pendingSpawn.Floor;
		Tap("hire-boss/button-ok");
		for (int n = 0; n < 4; n++) {
			PlayerLoop.Run(120f);
			Tap("controlbar/button-hire-boss");
			// Once the first offer's floor has the boss, each of the next four offers must name
			// another floor.
			Assert.NotSame(lair, GameScene.Find(UI + "hire-boss").GetComponent<EDUIHireBoss>().pendingSpawn.Floor);
			Tap("hire-boss/button-cancel");
		}
	}

	[Fact]
	public void AnUnansweredBossOfferExpiresWithItsButton()
	{
		EDGame game = Play();
		Build(game, 2);
		PlayerLoop.Run(120f);
		Assert.NotNull(GameObject.Find(UI + "controlbar/button-hire-boss"));
		PlayerLoop.Run(61f);
		// An unanswered offer is gone 61 s after it appeared.
		Assert.Null(GameObject.Find(UI + "controlbar/button-hire-boss"));
	}

	[Fact]
	public void HiringABossWithTooLittleGoldIsRefused()
	{
		EDGame game = Play();
		EDFloor floor = Build(game, 2);
		PlayerLoop.Run(120f);
		Tap("controlbar/button-hire-boss");
		int gold = game.statGold;
		// With only the gold left after the Crypt, the boss is refused, nothing is charged and the
		// notice says so.
		Tap("hire-boss/button-ok");
		Assert.False(floor.GetComponent<EDFloorBehaviourUnits>().hasBoss);
		Assert.Equal(gold, game.statGold);
		Assert.Contains("Not enough Gold!", Notice());
	}
}
