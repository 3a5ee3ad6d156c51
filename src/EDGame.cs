using System;
using System.Collections.Generic;
using UnityEngine;

/*
 * This class manages the state and environment of the game. It will kick off the tutorial,
 * initialize components and hook into things.
 */
public class EDGame : MonoBehaviour 
{
    /*
     *  Audio and Visual FX configurations
     */
    public AudioClip audioSpellCast; // Audio FX config for spell targeting
    public AudioClip audioConstructFloor; // Audio FX config for floor construction
    public AudioClip audioReward; // Audio FX config for getting a reward (reward might not be the best word)
    public AudioClip audioUnlock; // Audio FX config for unlocking
    public AudioClip audioAlertHeroSpawn; // Audio FX config for hero alert
    public AudioClip audioRumble; // Audio FX config for bedrock breaking alert
    public AudioClip audioGoldIncrease; // Audio FX config for when gold increases
    public AudioClip audioHire; // Audio FX config for hiring a unit
    public AudioClip audioExplosion; // Audio FX config for explosion
    private float audioUnlockT; // Delay timer for audio unlock
    private float audioRewardT; // Delay timer for audio reward

    /*
     * The game needs to operate with pre-created floors, th overworld and the lair.
     */
    public GameObject overworld; // The preconfigured Overworld floor to use
    public GameObject lair; // The Lair floor to use
    private EDFloorBehaviourOverworld OverworldFloorBehaviour; // The overworld floor behaviour
    public GameObject[] floor_pool; // Game Floor object pool. Can substitute for the build floor object
    public GameObject[] floor_pool_bedrock; // Game Floor bedrock object pool. Used when player gets deeper than floor count
    
    /*
     * Game visual resources
     * These are visual resources used to display combat text, FX and notifications of player success
     */
    public GameObject actionTextCombat; // Combat text for normal damage
    public GameObject actionTextCombatCrit; // Combat text for Critical damage
    public GameObject actionTextEffectNegative; // Combat text for negative effects AoE (Acid, burning)
    public GameObject actionTextEffectPositive; // Combat text for positive effects like burrow.
    public GameObject actionTextGold; // Combat text for gold increases
    public GameObject actionTextCrystal; // Combat text for chaos orb increases
    public GameObject actionTextMana; // Combat text for increases in mana
    public GameObject actionTextInfo; // General purpose Info/help text
    public GameObject actionTextHeal; // Combat text for heals
    public GameObject actionTextTownDamage; // Combat text for damages made to town
    public GameObject effectIndicatorBleeding; // Effect indicator for bleeding
    public GameObject effectIndicatorPoisoned; // Effect indicator for Poisoning
    public GameObject effectIndicatorMC; // Effect indicator for mind control
    public GameObject effectDismissLightningStrike; // Effect indicator for when unit is dimissed from the game
    public EDEffectVisualConfig effectUpgrade; // Effect indicator for when a unit gains upgrade
    public EDEffectVisualConfig effectHire; // Effect indicator for when a unit is hired
    public GameObject effectFloorConstruction; // Effect indicator for when a floor is constructed
    public GameObject effectTrapDestruction; // Effect indicator for when a trap is de-constructed
    public EDEffectVisualConfig effectHeal; // Effect indicator for a successful hard
    public GameObject notifyIconAttention; // Notification icon showing attention
    public Material materialDefaultActor;  // Default unit material
    public Material materialFrozenActor; // Unit material when frozen
    public Material materialDamageActor; // Unit material when damaged
    public Material materialHealActor; // Unit material when healing
    public Color textColorArcane; // Combat text color for arcane spells (from mages)
    public Color textColorDestruction; // Combat text color for destructive spells (from wizards, smart thiefs and assassins)
    public Color textColorSummoning; // Combat Text color for sumonning spells (from Warlocks)
    public Color colorUnitTypeAttacker; // Color applied to map render to show unit is an ATTACKER (hero)
    public Color colorUnitTypeInvader; // Color applied to map render to show unit is an INVADER (common)
    public Color colorUnitTypePlunderer; // Color applied to map render to show unit is a PLUNDERER (town destroyer)
    public Color colorUnitTypeGatherer; // Color applied to map render to show unit is a GATHERER (mana gatherer)
    public Color colorUnitTypePatrol; // Color applied to map render to show unit is a PATROL (spawns once and dies)
    public GameObject floorOverlayCold; // GameObject container that creates a super cold enviornment effect for a floor
    public GameObject floorOverlayHot; // GameObject container that creates hot enviornment effect for a floor
    public GameObject unitGaugeChanneling; // GameObject container that creates a gauge for a unit while channeling (i.e caster casting a spell for a duration)

    // Misc
    private List<EDFloor> Floors; // List of game floors

    /*
     * Game objects and managers
     */
    public WombatManager manager; // Wombat manager for mouse position and simple control inputs
    public EDFloor Lair; // Game lair instnace
    public EDFloor Overworld; // Game overworld instance
    public EDGameUI GameUI; // Game UI instance

    /*
     * Game stats
     * Holds info like gold worth, crystal worth, mana, dungeon master health etc
     */
    public float statMana = 0; // The games mana resource
    public float statHealth; // The games dungeon master health
    public int statGold; // The games gold resource
    public int statCrystals = 0; // The games crystal chaos orb resource
    public float statTownHealth = 0; // The town health. Town units run towards it and attempt to destroy it
    public float statTownHealthMax = 0; // The max town health. Max stat so that we can given stat bars a percentage to work with

    /*
     * Game flags
     */
    public bool resourceBoost = false; // Disabled default. If set to true, start of with overboosted resources
    public int statHeroesKilled = 0; // Track heros killed. Used as stat on Game Over screen
    public int statCreaturesHired = 0; // Track creatures hired. Used as stat on Game Over screen
    public int statBossesHired = 0; // Track bosses hired. Used as stat on Game Over screen
    public int statFloorsBuilt = 0; // Track floors built. Used as stat on Game Over screen
    public bool statTownDestroyed = false; // Flag to tell us if town is destroyed
    public int gameDifficulty; // The games difficulty (see ED_GAME_DIFFICULTY enum)
    public int gameMode = (int)ED_GAME_MODE.Normal; // The game mode (see ED_GAME_MODE enum). Survival mode is recommended
    public ED_GAME_DIFFICULTY testDifficulty; // (Dev) if game is not starting with initializer the games difficulty will be set with this
    public ED_GAME_MODE testGameMode = ED_GAME_MODE.Normal; // (Dev) if game is not starting with initializer the games mode will be set with this
    public int normalModeMaxLevels = 10; // The max game levels acceptable for normal mode. Win condition is destroying the town after the 10 floors
    public int survivalModeMaxLevel = 50; // The max dungeon + player level the player can have. Lose condition is dungeon master dying.
    public int playerMaxLevel = 50; // This is seperate from surivval mode. So that we can later turn on or off player level progression
    public bool scoreSubmitted = false;
    
    /*
     * Game Score Mech
     * Score is simply the sum of time + floors built. Game score is submitted to the Leaderboard and set as 
     * the player achievement
     */
    float playedTime = 0;
    int score = 0;
    float nextScoreIncrease = 0;
    float nextUIUpdate = 0;
    float scoreSubmittedAt = 0;
    
    public float timeScoreMod = 30; // Ammount of time (in game seconds) to increase to the score
    public float timeUIUpdateMod = 1; // Interval (in game seconds) between time and score UI refreshes

    /*
     * Delegate events
     */
    public event EDGameEventHandler onPauseChange; // On game paused
    public event EDGameEventHandler onMuteChange; // On game mute/unmuted
    public event EDGameEventHandler onSpeedChange; // On game speed change
    public event EDGameEventHandler onFloorLevelChange; // On game floors or dungeon level change
    public event EDGameResourceEventHandler onResourceChangeMana; // On game mana resource increase or decrease
    public event EDGameResourceEventHandler onResourceChangeGold; // On game gold resource increase or decrease
    public event EDGameResourceEventHandler onResourceChangeHealth; // On game health resource increase or decrease
    public event EDActorGenericEventHandler onActorEnterFloor; // On actor entering a floor
    public event EDActorDeathEventHandler onActorDeath; // On actor death
    public event EDActorDeathEventHandler beforeActorDeath;  // Pre actor death event. This is when listeners might need to prevent or modify the actors death condition
    
    /*
     * Setup the games delegates
     */
    public void OnPauseChange(EDGameEvent e) { if (onPauseChange != null) { onPauseChange(this, e); } }
    public void OnMuteChange(EDGameEvent e) { if (onMuteChange != null) { onMuteChange(this, e); } }
    public void OnSpeedChange(EDGameEvent e) { if (onSpeedChange != null) { onSpeedChange(this, e); } }
    public void OnResourceChangeHealth(EDGameResourceEvent e) { if (onResourceChangeHealth != null) { onResourceChangeHealth(this, e); } }
    public void OnResourceChangeGold(EDGameResourceEvent e) { if (onResourceChangeGold != null) { onResourceChangeGold(this, e); } }
    public void OnResourceChangeMana(EDGameResourceEvent e) { if (onResourceChangeMana != null) { onResourceChangeMana(this, e); } }
    public void OnActorDeath(EDActorDeathEvent e) { if (onActorDeath != null) { onActorDeath(this, e); } }
    public void BeforeActorDeath(EDActorDeathEvent e) { if (beforeActorDeath != null) { beforeActorDeath(this, e); } }
    public void OnFloorLevelChange(EDGameEvent e) { if (onFloorLevelChange != null) { onFloorLevelChange(this, e); } }

    /*
     * Misc internal states and misc
     */
    private float pauseAt = 0;
    private float gameSpeed = 1;
    private bool paused = false;
    private bool pausedManually = false;
    private EDPlayerSpellBase LoadedSpell;
    private bool scrolling = false;
    private bool gameEnded = false;
    private EDGameSave gameSaver;
    private AudioSource audioSource;
    private bool pendingUIUpdate = false;
    private EDHeroTrapMemoryManager heroTrapMemory;
    private EDActorChatManager chatManager;
    private EDBedrockManager bedrockManager;
    private EDHeroSpawner heroSpawner;
    private EDInAppPurchaseManager iapManager;
    private EDGameServicesManager gmsManager;
    private EDHintManager hintManager;
    private int actorSpawnId;

    // Actor spawn effect (Particle pool)
    public GameObject spellEffectParticlesPrefab;
    private EffectPopulate spellEffectParticles;

    /*
     * Monobehavior Awake. Setup component references.
     */
    void Awake ()
    {
        manager = Camera.main.GetComponent<WombatManager>();
        manager.Game = this;
        GameUI = GameObject.Find("UI").GetComponent<EDGameUI>();
        gameSaver = GetComponent<EDGameSave>();
        heroTrapMemory = GetComponent<EDHeroTrapMemoryManager>();
        chatManager = GetComponent<EDActorChatManager>();
        bedrockManager = GetComponent<EDBedrockManager>();
        heroSpawner = GetComponent<EDHeroSpawner>();
        hintManager = GetComponent<EDHintManager>();
        iapManager = EDTools.RequireIAPManager();
        gmsManager = EDTools.RequireGSManager();
        iapManager.onPurchase += Hook_IAPPurchase;
        iapManager.onPurchaseResult += Hook_IAPPurchaseResult;
        spellEffectParticles = ((GameObject)Instantiate(spellEffectParticlesPrefab)).GetComponent<EffectPopulate>();
        spellEffectParticles.transform.parent = transform;
        audioSource = GetComponent<AudioSource>();

        // Frame rate and music preferences
        if (PlayerPrefs.GetInt("throttle-fps", 0) == 1) {
            Application.targetFrameRate = 30;
        } else {
            Application.targetFrameRate = 60;
        }
        if (PlayerPrefs.GetInt("enable-music", 1) == 0) {
            GetComponent<AudioSource>().enabled = false;
        }
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void Start ()
    {
        manager.onClick += Hook_SpellTargetClick;
        manager.onMouseDown += Hook_ScrollMouseDown;
        manager.onMouseUp += Hook_ScrollMouseUp;
        manager.onTouchDown += Hook_ScrollMouseDown;
        manager.onTouchUp += Hook_ScrollMouseUp;
        Floors = new List<EDFloor>();

        GameObject Initializer = GameObject.Find("Initializer");
        GameObject Loader = GameObject.Find("Loader");
        if (Initializer != null) {
            NewGame(Initializer.GetComponent<EDGameInitializer>());
            Destroy(Initializer);
        } else if (Loader != null) {
            LoadGame(Loader.GetComponent<EDGameLoading>());
            Destroy(Loader);
        } else {
            NewGame((int)testDifficulty, (int)testGameMode);
        }
    }

    void OnDestroy ()
    {
        iapManager.onPurchase -= Hook_IAPPurchase;
        iapManager.onPurchaseResult -= Hook_IAPPurchaseResult;
    }

    /*
     * Update is our non delayed core monobehavior. We use it for delayed pauses, UI refresh, score ticking,
     * leaderboard submission and audio effects (gameover audio shut off). 
     */
    void Update () 
    {
        if (pauseAt > 0 && Time.time >= pauseAt) {
            pauseAt = 0;
            Pause();
        }

        if (pendingUIUpdate) {
            UpdateUI();
            pendingUIUpdate = false;
            ED_GAME_MODE mode = (ED_GAME_MODE)gameMode;
            string instructionKey = "instructions.game-mode." + mode.ToString();
            if (!PlayerPrefs.HasKey(instructionKey)) {
                Debug.Log("Showing instructions " + instructionKey);
                GameUI.ShowInstructionsUI(EDResolve.ResolveGameMode(mode), EDInstructions.GameMode(mode));
                PlayerPrefs.SetInt(instructionKey, 1);
            }
        }

        // Never stop core score tick
        playedTime += Time.deltaTime;
		if (Time.time > nextScoreIncrease) {
			score++;
			nextScoreIncrease = Time.time + timeScoreMod;
		}

        // Can pause core UI update
        if (Time.time > nextUIUpdate) {
            nextUIUpdate = Time.time + timeUIUpdateMod;
            GameUI.GetTopBar().UpdateTime(playedTime);
            GameUI.GetTopBar().UpdateScore(score);
        }

        // gameover audio fader
        if (gameEnded && audioSource.volume > 0) {
            audioSource.volume -= (Time.deltaTime * 0.3f);
        }

        // attempt silent game tracking if we haven't updated the score in past X min
        if (GameModeIsSurvival() && playedTime > 10f && Time.time > scoreSubmittedAt) {
            if (GetGMSManager().IsConnected()) {
                GetGMSManager().SetScore(this, true);
                Notify("Submitted Score to leaderboards ..");
            }
            scoreSubmittedAt = Time.time + 600; // else wait another 10 min.
        }
    }

    // Return total played time for this run
    public float GetPlayedTime()
    {
        return playedTime;
    }

    // Set the total played time. This is called to restore a save game.
    public void SetPlayedTime(float t)
    {
        playedTime = t;
    }

    // Return score
    public int GetScore()
    {
        return score;
    }

	// Set the score to a specified value
	public int SetScore(int s)
	{
		score = s;
        GameUI.GetTopBar().UpdateTime(playedTime);
        GameUI.GetTopBar().UpdateScore(score);
		return score;
	}

	// Increase the score
	public int IncreaseScore(int s)
	{
		return SetScore(score + s);
	}

    // Quit the game. Quit can be called by player midgame.
    public void Quit()
    {
        GameUI.RequireConfirm("Are you sure you want to quit to main menu?", (object sender, WombatElementEvent e) => {
            GameOver(ED_GAMEOVER_REASON.Quit);
        }, "Are you Sure?");
    }

    // End the game (broad stop game). Once this is called game is dead.
    public void EndGame()
    {
        SetSpeed(ED_GAME_SPEED.Normal, false);
        gameObject.SetActive(false);
    }

    // Game over for different reasons. ED_GAMEOVER_REASON is the reasons.
    public void GameOver(ED_GAMEOVER_REASON reason)
    {
        gameEnded = true;
        if (reason == ED_GAMEOVER_REASON.Defeat) {
            Time.timeScale = .5f;
            if (!IsInsideCameraScope(DungeonMasterUnit(), -1)) {
                ScrollToActor(DungeonMasterUnit(), 1.3f);
            }
            GameUI.ShowGameOver(3f, false, EndGame, 1f);
            gameSaver.DeleteAutoSave();
            if (GameModeIsSurvival()) {
                gmsManager.SetScore(this, false);
            }
        } else if (reason == ED_GAMEOVER_REASON.Quit) {
            SetSpeed(ED_GAME_SPEED.Normal, false);
            gameSaver.AutoSave();
            EDTools.LoadSceneWithLoadingScreen("menu");
        } else {    // (reason == ED_GAMEOVER_REASON.Victory)
            SetSpeed(ED_GAME_SPEED.Normal, false);
            Camera.main.transform.position = new Vector3(0, 0, Camera.main.transform.position.z);   // Center camera view
            Notify("You have been victorious", "", true);
            GameUI.ShowGameOver(6f, true, EndGame, 3f);
            gameSaver.DeleteAutoSave();
            gmsManager.SetScore(this, false);
        }
    }

    // Check to see if game is active or if it's ended
    public bool IsActive()
    {
        return gameObject.activeSelf && gameEnded == false;
    }

    //
    // SAVE AND LOAD MECH
    //
    public void SaveGame(int saveSlot)
    {
        gameSaver.Save(saveSlot);
        NotifySuccess("Game has been saved to slot " + saveSlot + "!", "", true);
    }
    
    public void LoadGame(EDGameLoading loader)
    {
        GetComponent<EDGameLoad>().Load(loader.saveGame);
    }

    //
    // NEW GAME
    //
    public void NewGame(EDGameInitializer initializer)
    {
        NewGame(initializer.difficulty, initializer.gameMode);
    }

    //
    // Restart the game
    //
    public void NewGame(int difficulty = 0, int mode = 0)
    {
        SetGameMode(mode);
        bedrockManager.SetSpecialRandom();
        
        // Create the town
        SetOverworld(SpawnFloor(overworld));

        // Reset all resource stats
        statMana = 0;
        statHealth = 100;
        statGold = 25;
        statCrystals = 0;

        if (resourceBoost) {
            statMana = 100;
            statGold = 9999;
            statCrystals = 999;
        }

        score = 0;
        playedTime = 0f;

        // Set difficulty
        SetDifficulty(difficulty);
        statTownHealth = statTownHealthMax;
        
        // Spawn the dungeon master Floor
        Lair = SpawnFloor(lair);

        pendingUIUpdate = true;

        // Spawn the heroes and start wave cycle
        EDHeroSpawner spawner = GetComponent<EDHeroSpawner>();
        spawner.SetHeroesRandomByRole();    // Try updated randomizer by role...
        spawner.Reset();
        spawner.Spawn();
    }

    //
    // OVERWORLD TOWN
    // Set the overworld reference
    //
    public void SetOverworld(EDFloor floor)
    {
        Overworld = floor;
        OverworldFloorBehaviour = Overworld.GetComponent<EDFloorBehaviourOverworld>();
    }

    //
    // Set game difficulty and prep heroes and boss waves with appropriate config
    //
    public void SetDifficulty(int difficulty)
    {
        gameDifficulty = difficulty;
        EDHeroSpawner heroSpawner = GetComponent<EDHeroSpawner>();
        
        if (difficulty == (int)ED_GAME_DIFFICULTY.Easy)
        {
            statTownHealthMax = 50;
            heroSpawner.respawnTime = 30;
            statGold += 10;
            statMana += 20;
        }
        else if (difficulty == (int)ED_GAME_DIFFICULTY.Normal)
        {
            statTownHealthMax = 250;
            heroSpawner.respawnTime = 30;
        }
        else if (difficulty == (int)ED_GAME_DIFFICULTY.Hard)
        {
            statTownHealthMax = 500;
            heroSpawner.respawnTime = 30;
        }
        else if (difficulty == (int)ED_GAME_DIFFICULTY.Wicked)
        {
            statTownHealthMax = 1000;
            heroSpawner.respawnTime = 15;
        }
        
        // used for tests
        if (heroSpawner.testHero > ED_HERO_CLASSES.None || heroSpawner.testLevel > 0)
        {
            heroSpawner.respawnTime = 3;
        }
    }

    // Calculate the additional hero difficulty boosts.
    public void HeroDifficultyAdjust(EDActorBase hero)
    {
        hero.statBaseAttack = Mathf.Max(1,hero.statBaseAttack * EDResolve.HeroDifficultyMod((ED_GAME_DIFFICULTY)gameDifficulty));
        hero.statBaseHealth = Mathf.Max(1, hero.statBaseHealth * EDResolve.HeroDifficultyMod((ED_GAME_DIFFICULTY)gameDifficulty));

        if (GameModeIsSurvival()) {
            switch ((ED_GAME_DIFFICULTY)gameDifficulty)
            {
                case ED_GAME_DIFFICULTY.Wicked:
                    hero.statBaseHealth *= (1 + (hero.StatLevel() * .1f)); 
                    break;
                default:
                    hero.statBaseHealth *= (1 + (hero.StatLevel() * .05f)); 
                    break;
            }
        }

    }

    // Set game mode
    public void SetGameMode(int mode)
    {
        gameMode = mode;
    }

    // Game mode normal
    public bool GameModeIsNormal()
    {
        return gameMode == (int)ED_GAME_MODE.Normal;
    }

    // Game mode survivions
    public bool GameModeIsSurvival()
    {
        return gameMode == (int)ED_GAME_MODE.Survival;
    }

    // Return if the game is paused or not
    public bool Paused()
    {
        return paused;
    }

    // Pause game delegate
    public void Pause(float delay = 0, bool manual = false)
    {
        if (delay > 0) {
            pauseAt = Time.time + delay;
            return;
        }
        paused = true;
        Time.timeScale = 0;
        OnPauseChange(new EDGameEvent(this));
        if (manual) {
            pausedManually = true;
        }
    }

    // Resume game delegate
    public void Resume(bool manual = false)
    {
        if (!paused || (pausedManually && !manual)) {
            return;
        }
        paused = false;
        Time.timeScale = gameSpeed;
        if (manual) {
            pausedManually = false;
        }
        OnPauseChange(new EDGameEvent(this));
    }

    // Game speed control. Can speed up or decelerate the game. 
    public void SetSpeed(ED_GAME_SPEED speed, bool notify = true)
    {
        float mod = 1;
        switch (speed)
        {
            case ED_GAME_SPEED.Double:
                mod = 2;
                if (notify)
                    Notify("Game speed increased [x2]", "", true);
                break;
            case ED_GAME_SPEED.Normal:
            default:
                mod = 1;
                if (notify)
                    Notify("Game speed set to normal", "", true);
                break;
        }
        
        gameSpeed = mod;
        Time.timeScale = mod;
        OnSpeedChange(new EDGameEvent(this));
    }

    // Return if speed is normal
    public bool IsNormalSpeed()
    {
        return gameSpeed == 1;
    }

    // Mute game sounds
    public void Mute()
    {
        AudioListener.volume = 0;
        OnMuteChange(new EDGameEvent(this));
    }

    // Unmute game sounds
    public void Unmute()
    {
        AudioListener.volume = 1;
        OnMuteChange(new EDGameEvent(this));
    }

    // Return if game sounds are muted
    public bool Muted()
    {
        return AudioListener.volume == 0;
    }

    // Return the game floor level (1 less than the dungeon master floor level)
    public int FloorLevel()
    {
        if (DungeonMasterUnit() == null) {
            return 0;
        }
        return (DungeonMasterUnit().FloorLevel() - 1);
    }

    // Return the player level. This is the dungeon master unit level
    public int PlayerLevel()
    {
        if (DungeonMasterUnit() == null) {
            return 0;
        }
        return DungeonMasterUnit().StatLevel();
    }

    // Return the players exp. This is the Dungeon master unit exp
    public float PlayerExp()
    {
        if (DungeonMasterUnit() == null) {
            return 0f;
        }
        return DungeonMasterUnit().StatExp();
    }

    // Check to see if game floors or level is maxxed. Bedrock has been removed from the normal dungeon level but still exists and contains relevant info.
    public bool AtMaxLevel(int n = 0)
    {
        if (GameModeIsNormal())
            return (FloorLevel() + n > normalModeMaxLevels);
        else if (GameModeIsSurvival())
            return (FloorLevel() + n > survivalModeMaxLevel);
        return false;
    }

    // Return the dungeon master unit
    public EDActorDungeonMaster DungeonMasterUnit()
    {
        return (Lair != null ? Lair.gameObject.GetComponent<EDFloorBehaviourLair>().DungeonMasterUnit() : null);
    }

    // Spawn bedrock for specified dungeon level
    public EDFloor SpawnBedrock()
    {
        return SpawnFloor(bedrockManager.GetBedrockPrefabForLevel(FloorLevel() - 1));
    }

    // Construct a floor. Floor is spawned based on type of floor required. 
    public EDFloor ConstructFloor(GameObject floor)
    {
        // Can't build passed 10 on normal mode
        if (GameModeIsNormal() && FloorLevel() > normalModeMaxLevels) {
            NotifyFailure("You cannot build additional Floors", "Play survival mode if you want to build deeper");
            return null;
        }
        
        // Can't build passed 50 on survival mode
        if (GameModeIsSurvival() && FloorLevel() > survivalModeMaxLevel) {
            NotifyFailure("You cannot go deeper than this");
            return null;
        }

        if (SpendGold(FloorConstructionCost())) {
            EDFloor obj = SpawnFloor(floor);
            IncreaseScore(EDScoreTable.BUILD_FLOOR);
            GameUI.SyncLevel(true);
            statFloorsBuilt++;
            AudioConstruct();
            OnFloorLevelChange(new EDGameEvent(this));

            if (effectFloorConstruction != null) {
                EDGameEntity ef = ((GameObject)Instantiate(effectFloorConstruction)).GetComponent<EDGameEntity>();
                ef.SetParent(obj.gameObject);
                ef.Move(0, 1, -8);
                Destroy(ef.gameObject, 1);
            }
            manager.ShakeCamera(.5f, 0.99f, false);
            return obj;
        }
        return null;
    }

    // Return a list of Floors
    public List<EDFloor> GetFloors()
    {
        return Floors;
    }

    // Return the top floor below the overworld
    public EDFloor TopFloor()
    {
        return Floors[1];
    }

    // Return the bottom constructed floor (i.e the deepest floor the player has canstructed)
    public EDFloor BottomConstructedFloor()
    {
        int key = Floors.Count;
        while(key > 0) {
            key--;
            if (Floors[key].floorType == ED_FLOOR_TYPES.Normal) {
                return Floors[key];
            }
        }
        return null;
    }

    // Return the actual bottom most constructed floor
    public EDFloor ButtomFloor()
    {
        return Floors[Floors.Count - 1];
    }

    // Spawn a new game floor. Skip bedrock: 
    public EDFloor SpawnFloor(GameObject floor, bool skipBedrock = false, GameObject[] roomTemplate = null)
    {
        EDFloor Floor = ((GameObject)Instantiate(floor)).GetComponent<EDFloor>();
        Floor.transform.parent = this.gameObject.transform;
        if (roomTemplate != null) {
            Floor.template = roomTemplate;
        }
        Floor.SpawnRooms();

        int k = 0;
        bool replacedRock = false;
        if (Floor.floorType != ED_FLOOR_TYPES.Bedrock && skipBedrock == false) {
            foreach (EDFloor b in Floors) {
                if (b.floorType == ED_FLOOR_TYPES.Bedrock) {
                    bedrockManager.ApplyBedrockBenefitToFloor(Floor, b);
                    Destroy(b.gameObject);
                    MoveFloor(Floor, k);
                    replacedRock = true;
                    break;
                }
                k++;
            }
        }

        if (!replacedRock) {
            Floors.Add(Floor);
            MoveFloor(Floor, Floors.Count - 1);
        }

        if (Floor.floorType != ED_FLOOR_TYPES.Bedrock && skipBedrock == false && AtMaxLevel(1) == false) {
            SpawnBedrock(); // create bedrock for next floor
        }

        if (Floor.floorType == ED_FLOOR_TYPES.Lair) {
            Lair = Floor;
        }

        if (Lair != null) {
            int i = Floors.FindIndex(x => x == Lair);
            if (i > -1) {
                for (; i + 1 < Floors.Count; i++) {
                    MoveFloor(Floors[i + 1], i);
                }
                MoveFloor(Lair, Floors.Count - 1);
            }
        }

        return Floor;
    }

    // Move the Floor and set the positioning elevation.
    public void MoveFloor(EDFloor Floor, int level)
    {
        Floors[level] = Floor;
        Floor.gameObject.transform.localPosition = new Vector3(0f, manager.originalTop - (level + 1) * Floor.Height(), -(level / 100f));
        Floor.level = level;
        Floor.OnChange(new EDFloorEvent() {Floor = Floor});
        Floor.UpdateDimensions();
    }

    // Get the next deeper floor if present
    public EDFloor NextFloor(EDFloor Floor, bool skipBedrock = true)
    {
        if (Floor == null) {
            return null;
        }
        int k = Floors.FindIndex(x => x == Floor);
        if (k == -1 || k + 1 >= Floors.Count) {
            return null;
        }
        if (skipBedrock && Floors[k + 1].floorType == ED_FLOOR_TYPES.Bedrock) {
            k++;
        }
        if (k == -1 || k + 1 >= Floors.Count) {
            return null;
        }
        return Floors[k + 1];
    }

     // Get the next shallower floor is present
    public EDFloor PrevFloor(EDFloor Floor, bool skipBedrock = true)
    {
        if (Floor == null) {
            return null;
        }

        int k = Floors.FindIndex(x => x == Floor);
        if (k == -1 || k - 1 < 0) {
           return null;
        }

        if (skipBedrock && Floors[k - 1].floorType == ED_FLOOR_TYPES.Bedrock) {
            k--;
        }

        if (k == -1 || k - 1 < 0) {
            return null;
        }
        return Floors[k - 1];
    }

    // Count the number of floors that match a specified theme. This is used to check for floor specific buffs like Potion of Dust, Potion of Rock...
    public int CountFloors(ED_FLOOR_THEMES t)
    {
        int ret = 0;
        foreach (EDFloor floor in Floors) {
            if (floor.theme == t) {
                ret++;
            }
        }
        return ret;
    }

    // Calculate the floor construction cost based on current dungeon level
    public int FloorConstructionCost()
    {
        // up to floor 4, cost = level * 4
        // up to floor 8, cost = level * 8
        // there after, cost = level * 12
        int level = Floors.Count - 2;
        if (level < 4) {
            return ((Floors.Count - 2) * 4) * Floors.Count / 4;
        } else if (level < 8) {
            return ((Floors.Count - 2) * 4) * Floors.Count / 3;
        } else {
            return ((Floors.Count - 2) * 4) * Floors.Count / 2;
        }
    }

    // Calculate the trap destruction cost for a specified trap
    public EDCostConfig TrapDestroyCost(int level)
    {
        return new EDCostConfig() { crystals = Mathf.CeilToInt(level / 3f) * 2 };
    }

    // Calculate the required hiring cost of a creature
    public int UnitHireCost(int baseCost, int level)
    {
        return Mathf.CeilToInt((float)baseCost * (1 + (0.2f * (level - 1))));
    }

    // Calculate the required hiring cost of a boss
    public int BossHireCost(int baseCost, int level)
    {
        return Mathf.CeilToInt((float)baseCost * (1 + (0.5f * (level - 1))));
    }

    // Apply the floor environment specific overlay effect to a specified floor
    public void OverlayEnvironmentToFloor(EDFloor Floor, ED_ENVIRONMENT_TYPES env, float duration)
    {
        GameObject obj = null;
        switch(env)
        {
            case ED_ENVIRONMENT_TYPES.Cold:
                obj = floorOverlayCold;
                break;
            case ED_ENVIRONMENT_TYPES.Hot:
                obj = floorOverlayHot;
                break;
        }
        
        if (obj == null) {
            return;
        }

        Floor.SetOverlay(obj, duration);
    }

    // Update the games main UI elements. unlockAnim is a bool that specifies whether we should highlight the upgrade unlock anim.
    public void UpdateUI(bool unlockAnim = true)
    {
        IncreaseStatHealth(0);
        GameUI.GetControlBar().UpdateStatMana(statMana);
        GameUI.GetControlBar().UpdateStatGold(statGold);
        GameUI.GetControlBar().UpdateStatCrystals(statCrystals);
        GameUI.GetControlBar().UpdateStatTownHealth(statTownHealth / statTownHealthMax);
        GameUI.GetControlBar().UpdateStatLevel(PlayerLevel(), PlayerExp(), unlockAnim);
        GameUI.SyncLevel(unlockAnim);
    }

    // Notify game that we need to update the UI... This should be the default when user changes game state. This call is min intrusive as it allows 
    // for UI events to be triggered as part of the games update. This was implmented to deal with epoch coroutine and weird events triggers
    public void RequireUIUpdate()
    {
        pendingUIUpdate = true;
    }

    //
    // COMBAT AND SPELL RELATED
    //

    // Update the action text chain (combat text) so that we don't get a weird order
    public void ActionText(Transform container, ED_ACTION_TEXT type, string text, Vector3 pos, float ySize = 0, GameObject queueParent = null, WOMBAT_ACTION_TEXT_CURVE dir = WOMBAT_ACTION_TEXT_CURVE.Up)
    {
        GameObject prefab = null;
        switch(type)
        {
            case ED_ACTION_TEXT.Damage:
                prefab = actionTextCombat;
                break;
            case ED_ACTION_TEXT.DamageCrit:
                prefab = actionTextCombatCrit;
                break;
            case ED_ACTION_TEXT.EffectNegative:
                prefab = actionTextEffectNegative;
                break;
            case ED_ACTION_TEXT.EffectPositive:
                prefab = actionTextEffectPositive;
                break;
            case ED_ACTION_TEXT.Gold:
                prefab = actionTextGold;
                break;
            case ED_ACTION_TEXT.Mana:
                prefab = actionTextMana;
                break;
            case ED_ACTION_TEXT.Crystal:
                prefab = actionTextCrystal;
                break;
            case ED_ACTION_TEXT.Info:
                prefab = actionTextInfo;
                dir = WOMBAT_ACTION_TEXT_CURVE.Down;
                break;
            case ED_ACTION_TEXT.Heal:
                prefab = actionTextHeal;
                break;
            case ED_ACTION_TEXT.TownDamage:
                prefab = actionTextTownDamage;
                break;
        }

        if (dir == WOMBAT_ACTION_TEXT_CURVE.Down) {
            pos.y = pos.y - ySize;
        }

        if (prefab != null) {

            if (queueParent == null) {
                queueParent = container.gameObject;
            }

            WombatEnqueue queue = queueParent.GetComponent<WombatEnqueue>();
            if (queue == null) {
                queue = queueParent.AddComponent<WombatEnqueue>();
            }
            queue.RequireQueue("actiontxt", 0.3f);
            queue.Add("actiontxt", this, delegate(object me) {
                if (container == null) {
                    return;
                }
                WombatUIActionText a = ((GameObject)Instantiate(prefab)).GetComponent<WombatUIActionText>();
                a.transform.parent = container;
                a.Set(pos, text, dir);
            });
        }
    }

    // Action text that can also operate with EDActor class
    public void ActionText(EDActorBase actor, ED_ACTION_TEXT type, string text)
    {
        if (actor.CurrentFloor() == null) {
            return;
        }

        if (!IsInsideCameraScope(actor)) {
            return;
        }
        float actionX = UnityEngine.Random.Range(actor.X() - 0.5f, actor.X() + 0.5f);
        ActionText(actor.CurrentFloor().transform, type, text, new Vector3(actionX, actor.transform.localPosition.y + actor.collider2D.bounds.size.y, -7.5f), actor.collider2D.bounds.size.y, actor.gameObject);
    }

    // Visual shake effect for an actor. Actor can be anything that extends EDActor
    public void EffectShakeActor(EDActorBase actor, float power = 0.03f, float duration = 0.3f)
    {
        if (!IsInsideCameraScope(actor)) {
            return;
        }
        EffectShake e = actor.GetComponent<EffectShake>();
        if (e == null) {
            e = actor.gameObject.AddComponent<EffectShake>();
        }
        if (actor.MovedRecently()) {
            e.restoreOrigPosition = false;
        } else {
            e.restoreOrigPosition = true;
        }
        if (!e.IsActive()) {
            e.power = power;
            e.ShakeFor(duration, 0.95f);           
        }
    }

    // Visual effect for a actor damage impact
    public void EffectDamageImpact(EDActorBase actor)
    {
        if (!IsInsideCameraScope(actor)) {
            return;
        }
        EffectShakeActor(actor);
        EffectTintActor(actor, ED_ACTOR_EFFECT_TINTS.Damage, 0.5f);
    }

    // This function allows setting a temporary material to any actor. Used to create visual FX (such as frozen, on heal and on damage). Material is reverted after duration expires.
    public void EffectTintActor(EDActorBase actor, ED_ACTOR_EFFECT_TINTS tint, float duration = 0.5f)
    {
        EffectMaterialSwap e = actor.GetComponent<EffectMaterialSwap>();
        if (e == null) {
            e = actor.gameObject.AddComponent<EffectMaterialSwap>();
        }

        switch (tint)
        {
            case ED_ACTOR_EFFECT_TINTS.Frozen:
                e.SetMaterial(materialFrozenActor, materialDefaultActor, duration, false);
                break;
            case ED_ACTOR_EFFECT_TINTS.Damage:
                e.SetMaterial(materialDamageActor, materialDefaultActor, duration, true);
                break;
            case ED_ACTOR_EFFECT_TINTS.Heal:
                e.SetMaterial(materialHealActor, materialDefaultActor, duration, true);
                break;
        }
    }

    //
    // TOWN DAMAGE
    //

    public void DamageTown(float n, bool silently = false)
    {
        IncreaseStatTownHealth(-n);
        if (n > 10 && silently == false) {
            AudioExplosion();
            manager.ShakeCamera(1, 0.99f, true);
        }

        float percentHealth = statTownHealth / statTownHealthMax;
        if (percentHealth <= 0.33f) {
            OverworldFloorBehaviour.SetFireStage(ED_TOWN_FIRE_STAGE.Full);
        } else if (percentHealth <= 0.66f) {
            OverworldFloorBehaviour.SetFireStage(ED_TOWN_FIRE_STAGE.Medium);
        } else {
            OverworldFloorBehaviour.SetFireStage(ED_TOWN_FIRE_STAGE.None);
        }

        if (silently == false) {
            TownActionText(ED_ACTION_TEXT.TownDamage, (0 - n).ToString());
        }

        if (statTownHealth <= 0) {
            if (statTownDestroyed) {
                return;
            }
            statTownDestroyed = true;

            // Special case 
            if (GameModeIsNormal()) {
                GameOver(ED_GAMEOVER_REASON.Victory);
                Overworld.GetComponent<EffectExplosions>().Go();
            }
            else if (GameModeIsSurvival()) {
                IncreaseStatGold((int)statTownHealthMax, true);
                IncreaseStatCrystals(1);
                Notify("Town Destroyed!", "Your invaders will now earn you 1 gold per attack");
            }
        }
    }
    
    public void TownActionText(ED_ACTION_TEXT type, string text)
    {
        ActionText(Overworld.transform, type, text, new Vector3(manager.left, Overworld.dimensions.height / 2, -11), 0, null, WOMBAT_ACTION_TEXT_CURVE.UpRight);
    }

    //
    // Game/Town Stats
    //

    public float StatHealth()
    {
        return DungeonMasterUnit().StatHealth();
    }

    public float StatTownHealth()
    {
        return statTownHealth;
    }

    public float StatTownHealthP()
    {
        return (statTownHealth / statTownHealthMax);
    }

    public float IncreaseStatTownHealth(float n)
    {
        statTownHealth += n;
        statTownHealth = Mathf.Max(0, statTownHealth);
        GameUI.GetControlBar().UpdateStatTownHealth(statTownHealth / statTownHealthMax);
        return statTownHealth;
    }

    public float IncreaseStatMana(float n)
    {
        statMana += n;
        statMana = Mathf.Min(Mathf.Max(0, statMana), 100);
        GameUI.GetControlBar().UpdateStatMana(statMana);
        OnResourceChangeMana(new EDGameResourceEvent(this, ED_GATHER_RESOURCE.Mana, n));
        return statMana;
    }

    public float IncreaseStatHealth(float n)
    {
        EDActorBase dm = DungeonMasterUnit();
        if (dm != null) {
            GameUI.GetControlBar().UpdateStatHealth(dm.StatModHealth(n), dm.StatMaxHealth());
            OnResourceChangeHealth(new EDGameResourceEvent(this, ED_GATHER_RESOURCE.Health, n));
            return dm.StatHealth();
        }
        return 0;
    }

    public float IncreaseStatGold(int n, bool playAudio = true)
    {
        statGold += n;
        statGold = Mathf.Min(Mathf.Max(0, statGold), 9999999);
        GameUI.GetControlBar().UpdateStatGold(statGold);
        OnResourceChangeGold(new EDGameResourceEvent(this, ED_GATHER_RESOURCE.Gold, n));
        if (n > 0 && playAudio) {
            AudioGoldIncrease();
        }
        return statGold;
    }

    public float IncreaseStatCrystals(int n)
    {
        statCrystals += n;
        statCrystals = Mathf.Min(Mathf.Max(0, statCrystals), 999);
        GameUI.GetControlBar().UpdateStatCrystals(statCrystals);
        return statCrystals;
    }

    // This is a generic function to spend the game number resources. Returns bool which tells us if we have enough resources to spend
    public bool SpendCost(EDCostConfig cost)
    {
        if (statGold < cost.gold) {
            GameUI.NotifyFailure("Not enough gold");
            return false;
        }

        if (statCrystals < cost.crystals) {
            GameUI.NotifyFailure("Not enough chaos orbs");
            return false;
        }

        IncreaseStatGold(-cost.gold);
        IncreaseStatCrystals(-cost.crystals);

        return true;
    }

    public bool SpendGold(int n)
    {
        if (statGold < n) {
            GameUI.NotifyFailure("Not enough Gold!");
            return false;
        }
        IncreaseStatGold(-n);
        return true;
    }
    
    //
    // UINotify
    //
    public void Notify(string msg, string sub = "", bool now = false, EDUINotifyCallback callback = null)
    {
        GameUI.Notify(msg, sub, now, callback);
    }

    public void Notify(EDActorBase actor, string main, string sub = "", bool now = false, EDUINotifyCallback callback = null)
    {
        GameUI.GetControlBar().GetNotifyUI().Notify(actor, main, sub, now, callback);
    }

    public void NotifySuccess(string msg, string sub = "", bool now = false, EDUINotifyCallback callback = null)
    {
        GameUI.NotifySuccess(msg, sub, now, callback);
    }

    public void NotifyFailure(string msg, string sub = "", bool now = true, EDUINotifyCallback callback = null)
    {
        GameUI.NotifyFailure(msg, sub, now, callback);
    }

    // Notify with an icon element
    public void Notify (GameObject icon, string main, string sub = "", bool now = false, EDUINotifyCallback callback = null)
    {
        GameUI.GetControlBar().GetNotifyUI().Notify(icon, main, sub, now, callback);
    }

    //
    // Units
    //

    // Create a new unit given its prefab
    public EDActorBase InstantiateActor(GameObject prefab, bool ai = true)
    {
        EDActorBase Actor = ((GameObject)Instantiate(prefab)).GetComponent<EDActorBase>();
        // Ensure creature AI is online
        if (ai == true) {
            Actor.EnableAI();
        }
        Actor.fromPrefab = prefab;
        return Actor;
    }

    //
    // Spell Targeting and Interactions
    //

    // Load a spell
    public bool LoadSpell(EDPlayerSpellBase spell)
    {
        if (statMana >= spell.manaCost && statCrystals >= spell.crystalCost) { 
            LoadedSpell = spell;
            GameUI.GetControlBar().ToggleSpellSelected(spell, true);
            return true;
        }
        return false;
    }

    // Unload the currently loaded spell
    public void UnloadSpell()
    {
        GameUI.GetControlBar().ToggleSpellSelected(LoadedSpell, false);
        LoadedSpell = null;
    }

    // Return if any spell is current loaded
    public bool SpellLoaded()
    {
        return(LoadedSpell != null);
    }

    // Return if a specific spell is loaded
    public bool SpellLoaded(EDPlayerSpellBase spell)
    {
        return (LoadedSpell == spell);
    }

    // Hook to global input manager. This is delegated to.
    public void Hook_SpellTargetClick(object sender, WombatInputEvent e)
    {
        if (!Paused() && IsActive() && !gameEnded) {
            e.ValidateCallback(Callback_SpellTargetClick, GameUI.transform.position.z);
        }
    }

    // Validated Input Callback. This will attemp to process the spell casting
    public void Callback_SpellTargetClick(WombatInputEvent e)
    {
        if (LoadedSpell == null || IsInvoking("UnloadSpell")) {
            return;
        }

        // Check if we can find a Floor tied to click position
        // Should probably raycast the world and hit the Floor but works for now
        EDFloor Floor = null;
        EDActorBase target = null;
        foreach (EDFloor p in Floors) {
            if (p.dimensions.Contains(e.position)) {
                if (p.floorType == ED_FLOOR_TYPES.Bedrock) {
                    p.Game.NotifyFailure("Cannot cast spell on unconstructed floor");
                } else {
                    Floor = p;
                    break;
                }
            }
        }
        
        if (Floor == null) {
            return;
        }

        // If we target floor then do operation on the floor
        if (LoadedSpell.targetType == ED_PLAYER_SPELL_TARGET_TYPES.Floor || LoadedSpell.targetType == ED_PLAYER_SPELL_TARGET_TYPES.FloorProjectile) {
            LoadedSpell.SetTarget(Floor);
            if (this.audioSpellCast != null) {
                manager.audio.PlayOneShot(this.audioSpellCast);
            }
            IncreaseStatMana(-LoadedSpell.manaCost);
            IncreaseStatCrystals(-LoadedSpell.crystalCost);
            spellEffectParticles.PopulateRectangle(100, Floor.dimensions);
            Invoke("UnloadSpell", 0.5f);
            return;
        }

        // See if user targeted an actor in the selected floor
        foreach (EDActorBase entity in Floor.GetAllActorsOfGroupInRange(LoadedSpell.targetGroup, e.position.x, 0.5f, false, null, LoadedSpell.includeDead)) {
            target = entity;
            break;
        }
        
        // Fail if we cant find a valid target
        if (target == null) {
            NotifyFailure("No valid target for spell '" + LoadedSpell.name + "'");
            return;
        }

        // Fail if we target the dungeon master
        if (target.type == ED_UNIT_TYPES.DungeonMaster) {
            NotifyFailure("Not a valid target for spell '" + LoadedSpell.name + "'");
            return;
        }
        
        // Fail if we attempt to target a boss and the selected spell does not allow it
        if (!LoadedSpell.allowTargetBoss && target.GetComponent<EDActorBoss>() != null) {
            NotifyFailure("This spell cannot be used on Boss creatures");
            return;
        }

        // Initiate spell on target and subtract player resources
        LoadedSpell.SetTarget(target);

        if (this.audioSpellCast != null) {
            manager.audio.PlayOneShot(this.audioSpellCast);
        }
        IncreaseStatMana(-LoadedSpell.manaCost);
        IncreaseStatCrystals(-LoadedSpell.crystalCost);
        spellEffectParticles.PopulateCircle(100, 1, target.transform.position);
        Invoke("UnloadSpell", 0.5f);
    }

    // Return if game is waiting for input (scrolling or not)
    public bool WaitingForInput()
    {
        return (GameUI.CameraLocked() || !IsActive());
    }

    // Hook for scroll mouse down event
    public void Hook_ScrollMouseDown(object sender, WombatInputEvent e)
    {
        if (!WaitingForInput()) {
            e.ValidateCallback(Callback_ScrollMouseDown, GameUI.transform.position.z + 1);
        }
    }

    // Scroll Mouse down validated callback, will cascade to ScrollStart
    public void Callback_ScrollMouseDown(WombatInputEvent e)
    {
        if (!WaitingForInput()) {
            ScrollStart(e);
        }
    }

    // Hook for scroll mouse up event
    public void Hook_ScrollMouseUp(object sender, WombatInputEvent e)
    {
        if (!WaitingForInput()) {
            ScrollEnd(e);
            GameUI.GetControlBar().Anchor();
            GameUI.GetTopBar().Anchor();
        }
    }

    // Hoo for scroll mouse move event
    public void Hook_ScrollMouseMove(object sender, WombatInputEvent e)
    {
        if (!WaitingForInput()) {
            Scroll(e);
        }
    }

    // Scroll Start ... Entry point to for clicking and scrolling the camera
    public void ScrollStart(WombatInputEvent e)
    {
        if (scrolling == false && e.button == 0) {
            manager.onMouseMove += Hook_ScrollMouseMove;
            manager.onTouchMove += Hook_ScrollMouseMove;
            scrolling = true;
        }
    }

    // Move the Camera according to the scroll input
    public void Scroll(WombatInputEvent e)
    {
        float max = Mathf.Max(0, (Floors.Count * 2) - (manager.height - 2.5f) + 0.6f);
        Vector3 pos = Vector3.zero;

        if (!e.isTouch) {
            pos = new Vector3(0, -e.deltaPosition.y * manager.pointScale.y, 0);
        } else {
            pos = new Vector3(0, -e.customDelta.y * manager.pointScale.y, 0);
        }
        
        Camera.main.transform.position = new Vector3(0, Mathf.Max(Mathf.Min(Camera.main.transform.position.y + pos.y, 0), (-max)), Camera.main.transform.position.z);
        manager.UpdateBounds();
    }

    // Scroll End... Revoke scroll and remove listeners
    public void ScrollEnd(WombatInputEvent e)
    {
        if (scrolling == true && e.button == 0) {
            manager.onMouseMove -= Hook_ScrollMouseMove;
            manager.onTouchMove -= Hook_ScrollMouseMove;
            manager.UpdateBounds();
            scrolling = false;
        }
    }

    // Kill all game actors with a specified UID. This is used to clear up stray minions
    public void KillAllActorsWithUID(string uid, ED_ACTOR_DEATH_SOURCES deathSource)
    {
        foreach (EDFloor Floor in Floors) {
            foreach (EDActorBase actor in Floor.GetAllActors()) {
                if (actor.uid == uid) {
                    actor.Death(deathSource, null, false, false);
                }
            }
        }
    }

    // Spawn an actor in a specified floor at a specified position.
    public EDActorBase SpawnActor(GameObject prefab, EDFloor Floor, Vector2 position)
    {
        EDActorBase Actor = ((GameObject)Instantiate(prefab)).GetComponent<EDActorBase>();
        Actor.fromPrefab = prefab;
        Actor.MoveToFloor(Floor, position.x, 0.1f + position.y);
        return Actor;
    }

    //
    // Camera work
    //

    // Scroll to an actor with a optional offset. Useful for initial positioning
    public void ScrollToActor(EDActorBase actor, float offset = 0)
    {
        float max = Mathf.Max(0, (Floors.Count * 2) - (manager.height - 2.5f) + 0.6f) + offset;
        Camera.main.transform.position = new Vector3(0, Mathf.Max(Mathf.Min(actor.transform.position.y, 0), -max), Camera.main.transform.position.z);
        manager.UpdateBounds();
    }

    // Check if given Y is within the camera scoping window. Used to determin if we need to bother with heavy VFX
    public bool IsInsideCameraScope(float y, float margin = 2f)
    {
        return (y < manager.top && y > manager.bottom - margin);
    }

     // Check if given Y is within the camera scoping window. Used to determin if we need to bother with heavy VFX
    public bool IsInsideCameraScope(EDActorBase actor, float margin = 2f)
    {
        return IsInsideCameraScope(actor.transform.position.y, margin);
    }

    // Calculates the delta between the specified Y and camera position and return a power curve based on current scroll position and specified Y position
    // to get a norming for how we execute certain logic (i.e the Visual effects)
    public float CameraActionIntensity(float y)
    {
        var dist = Mathf.Abs(Camera.main.transform.position.y - y);
        return Mathf.Max(1 - (dist * (manager.height / 2 / 100)), 0);
    }

    // 
    // Audio FX
    //
    // Audio wrappers for effects
    //
    
    // Player Reward Sounds (level up, etc..)
    public void AudioReward()
    {
        if (Time.realtimeSinceStartup > audioRewardT) {
            if (this.audioReward != null) {
                manager.audio.PlayOneShot(this.audioReward);
            }
            audioRewardT = Time.realtimeSinceStartup + 3f;
        }
    }

    // Announcement of hero spawn
    public void AudioAlertHeroSpawn()
    {
        if (this.audioAlertHeroSpawn != null) {
            manager.audio.PlayOneShot(this.audioAlertHeroSpawn);
        }
    }

    // Bedrock rumble
    public void AudioRumble()
    {
        if (this.audioRumble != null) {
            manager.audio.PlayOneShot(this.audioRumble);
        }
    }

    // Gold coins sounds
    public void AudioGoldIncrease()
    {
        if (this.audioGoldIncrease != null) {
            manager.audio.PlayOneShot(this.audioGoldIncrease);
        }
    }
    
    // Audio for creature hiring
    public void AudioHire()
    {
        if (this.audioHire != null) {
            manager.audio.PlayOneShot(this.audioHire);
        }
    }

    // Audio for floor construction
    public void AudioConstruct()
    {
        if (this.audioConstructFloor != null) {
            manager.audio.PlayOneShot(this.audioConstructFloor);
        }
    }

    // Play explosion sound
    public void AudioExplosion()
    {
        if (this.audioExplosion != null) {
            manager.audio.PlayOneShot(this.audioExplosion);
        }
    }

    // Audio for unlocking
    public void AudioUnlock()
    {
        if (Time.realtimeSinceStartup > audioUnlockT) {
            if (this.audioUnlock != null) {
                manager.audio.PlayOneShot(this.audioUnlock);
            }
            audioUnlockT = Time.realtimeSinceStartup + 1f;
        }
    }

    // Hero trap path finding memory and events
    public EDHeroTrapMemoryManager GetHeroTrapMemoryManager()
    {
        return heroTrapMemory;
    }

    // Chat Bubble manager
    public EDActorChatManager GetActorChatManager()
    {
        return chatManager;
    }

    // Request a chat manager bubble. This uses internal rules and priority to show the chat bubble (overwrite old ones)
    public void ChatManagerRequestBubble(EDActorBase actor, string text, bool force = false)
    {
        chatManager.RequestChatBubble(actor, text, force);
    }

    // Chat manager bubble request with a sometimes chance. Can override if session random is set to be forcefully replaced (override speech buble)
    public void ChatManagerRequestBubbleSometimes(EDActorBase actor, string text, float chance = 0.3f)
    {
        chatManager.RequestChatBubbleSometimes(actor, text, chance);
    }

    // Bedrock manager for bedrock buffs, messages and positioning
    public EDBedrockManager GetBedrockManager()
    {
        return bedrockManager;
    }

    // Actor entered event
    public void OnActorEnterFloor(EDActorEvent e) { if (onActorEnterFloor != null) { onActorEnterFloor(this, e); } }

    // Actor spawn ID. This is used when loading a game to track down previous hero
    public int GetActorSpawnId()
    {
        return (actorSpawnId++);
    }

    // Return actor spawn ID without incrementing it. Used for checking
    public int GetActorSpawnIdNI()
    {
        return actorSpawnId;
    }

    // Set actor spawn ID. Used for loading a game. 
    public void SetActorSpawnId(int n)
    {
        actorSpawnId = n;
    }

    // Find the actor by it spawn ID. Returns actor if actor can be found. This is used to restore heroes after a game restore and watching for hero kills or progress.
    public EDActorBase FindActorBySpawnId(int n)
    {
        foreach (EDFloor floor in Floors) {
            foreach (EDActorBase a in floor.GetAllActors()) {
                if (a.GetSpawnId() == n) {
                    return a;
                }
            }
        }
        return null;
    }

    // Return the hero spawner
    public EDHeroSpawner GetHeroSpawner()
    {
        return heroSpawner;
    }

    // 
    // IAP
    //
    public EDInAppPurchaseManager GetIAPManager()
    {
        return iapManager;
    }

    // IAP purchase hook
    public void Hook_IAPPurchase(object sender, EDIAPEvent e)
    {
        GameUI.ShowBusy("Processing ...");
    }

    // IAP purchase result hook. Notify the player if successful
    public void Hook_IAPPurchaseResult(object sender, EDIAPEvent e)
    {
        GameUI.HideBusy();
        if (e.code == EDIAP_CALLBACK_CODE.OK) {
            NotifySuccess("Purchase Successful. Content unlocked!", "", true);
        }
    }

    //
    // GMS
    //
    public EDGameServicesManager GetGMSManager()
    {
        return gmsManager;
    }

    // Gets the game hint manager to get a hint by it ID
    public EDHintManager GetHintManager()
    {
        return hintManager;
    }

    // Desactivate hint
    public void DeactivateHint(string id)
    {
        hintManager.Deactivate(id, true);
    }

    // Called when app goes to pause/unpause
    void OnApplicationPause (bool pauseStatus) {
        if (pauseStatus) {
            gameSaver.AutoSave();
        }
    }
    
    // Call when app exits
    void OnApplicationQuit () {
        gameSaver.AutoSave();
    }
}
