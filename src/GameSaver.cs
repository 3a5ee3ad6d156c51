/*
 * Serializable classes mirror the game state for Newtonsoft.Json, and EDGameSave fills them from
 * the live game. Save walks each floor's rooms, living actors and respawn slots, then hero spawns,
 * the four selected spells, stats, and trap and bedrock data into one EDSaverContainer. It then
 * writes the container as indented JSON to a slot file or the autosave file. Slot saves also store
 * their EDSaverGamestate in a four-entry index file kept by EDGameSaveTools. EDGameLoad reads the
 * same container shape back, so field names and meanings here must stay in step with it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;


public class EDSaverObject {
	public EDSaverObject() {}
}

/// <summary>
/// Keeps only x and y; any z of the source vector is dropped.
/// </summary>
public class EDSaverPosition {
	public EDSaverPosition() {}
	public EDSaverPosition(Vector3 v) {
		this.x = v.x;
		this.y = v.y;
	}
	public float x {get; set;}
	public float y {get; set;}

	public Vector2 ToVector() {
		return new Vector2(this.x, this.y);
	}
}


public class EDSaverSourceActor {
	public EDSaverSourceActor() {}
	/// <summary>
	/// A null actor leaves level at 0 and id null.
	/// </summary>
	public EDSaverSourceActor(EDActorBase actor) {
		if(actor != null) {
			this.level = actor.StatLevel();
			this.id = actor.uid;
		}
	}
	public int level {get; set;}
	public string id {get; set;}
}

public class EDSaverActorHome {
	/// <summary>
	/// floor stores the home floor's level, which EDGameLoad uses as an index into its floor list.
	/// Without an actor or home, both values stay 0.
	/// </summary>
	public EDSaverActorHome(EDActorBase actor) {
		if(actor != null && actor.Home != null) {
			this.floor = actor.Home.Floor.level;
			this.region = actor.Home.region;
		}
	}
	public int floor {get; set;}
	public int region {get; set;}
}

public class EDSaverActorEffect {
	public EDSaverActorEffect() {}
	public string id {get; set;}//prefab id for data
	public ED_ACTOR_EFFECTS effect {get; set;}
	public float duration {get; set;}
	public ED_STAT_TYPES statType {get; set;}
	public float amount {get; set;}
	public ED_GATHER_RESOURCE resourceType {get; set;}

	public EDSaverSourceActor sourceActor {get; set;}

	public EDSaverActorEffectVisual visual {get; set;}
}

public class EDSaverActorEffectVisual {
	public EDSaverActorEffectVisual() {}
	public string id {get; set;}//prefab id for data
	public EDSaverPosition offset {get; set;}
	public EDSaverPosition anchor {get; set;}
}

public class EDSaverActor {
	public EDSaverActor() {}
	/// <summary>
	/// A null actor returns before any field is set, so pos stays null. EDGameLoad skips such
	/// actors, and for a hero spawn it places the hero at a fixed overworld spot instead.
	/// </summary>
	public EDSaverActor(EDActorBase actor) {
		List<EDSaverActorEffect> effects = new List<EDSaverActorEffect>();
		List<EDSaverAIState> aiStates = new List<EDSaverAIState>();
		if(actor == null) { return; }
		foreach(EDActorEffect effect in actor.GetEffects()) {
			EDSaverActorEffect newEffect = new EDSaverActorEffect{
				effect = effect.GetEffectType(),
				duration = effect.RemainingTime(),
				amount = effect.amount,
				statType = effect.statType,
				resourceType = effect.resourceType,
				sourceActor = new EDSaverSourceActor(effect.SourceActor),
				id = effect.uid
			};
			// The visual is stored only when its duration equals the effect's duration. Otherwise
			// the effect is saved without a visual.
			if(effect.visual != null && effect.visualDuration == effect.duration) {
				newEffect.visual = new EDSaverActorEffectVisual{
					id = effect.visual.GetComponent<EDGameEntity>().uid,
					anchor = new EDSaverPosition((Vector3)effect.visualAnchor),
					offset = new EDSaverPosition(effect.visualOffset)
				};
			}
			effects.Add(newEffect);
		}
		foreach(EDActorAI ai in actor.GetAIList()) {
			// An AI at phase 0 that is off cooldown and has no active timer counts as idle and is
			// saved only if RequireSave says so. Any AI that is not idle is always saved.
			if(ai.phase == 0 && ai.coolDownUntil < Time.time && !ai.timer.Active()) {
				if(!ai.RequireSave()) continue;
			}
			aiStates.Add(ai.SaverObject());
		}
		this.id = actor.uid;
		this.spawnId = actor.GetSpawnId();
		this.unitType = actor.type;
		this.pos = new EDSaverPosition{x = actor.X(), y = actor.Y()};
		this.effects = effects;
		this.statModHealth = actor.statModHealth;
		this.statModLevel = actor.statModLevel;
		this.home = new EDSaverActorHome(actor);
		// The level of the floor the actor stands on; EDGameLoad uses it to place hero-spawn
		// actors.
		this.floorIndex = actor.CurrentFloor().level;
		this.ai = actor.aiEnabled;
		this.flip = actor.Visual().flipDirection;
		this.animation = actor.VisualId();
		this.aiStates = aiStates;
		this.delayedDeath = actor.DelayedDeathActive();
		this.delayedDeathT = actor.DelayedDeathRemaining();
		// Stores the owner's spawn id, or 0 when there is no owner. EDGameLoad relinks owners by
		// this id once all actors exist.
		this.ownedBy = actor.OwnedBy != null ? actor.OwnedBy.GetSpawnId() : 0;
		this.extra = actor.GetExtra();
	}

	public string id {get; set;}//data id
	public int spawnId {get; set;}
	public ED_UNIT_TYPES unitType {get; set;}
	public EDSaverPosition pos {get; set;}

	public int floorIndex {get; set;}

	public List<EDSaverActorEffect> effects {get; set;}

	public EDSaverActorHome home {get; set;}

	public float statModHealth {get; set;}
	public int statModLevel {get; set;}

	public bool ai {get; set;}

	public int flip { get; set; }
	public int animation { get; set; }

	public bool delayedDeath { get; set; }
	public float delayedDeathT { get; set; }

	public List<EDSaverAIState> aiStates {get; set;}

	public List<string> extra { get; set; }

	public int ownedBy { get; set; }
}

public class EDSaverAIState {
	public EDSaverAIState() {}
	public string name {get;set;}
	public float cooldownRemaining {get; set;}
	public float timerRemaining {get; set;}
	public float timerQuery {get; set;}
	public float activeUntil {get;set;}
	public int phase {get; set;}
	public int customInt {get; set;}
	public float customFloat {get; set;}
	
}

public class EDSaverFloor {
	public EDSaverFloor() {}
	public string id {get; set;}
	public List<EDSaverActor> actors {get; set;}
	public List<EDSaverRoom> rooms {get; set;}
	public List<EDSaverFloorRespawn> respawns {get; set;}

	public ED_BEDROCK_TYPES bedrock {get; set;}
}

public class EDSaverFloorRespawn {
	public EDSaverFloorRespawn() {}
	/// <summary>
	/// The prefab name becomes the id that EDGameLoad passes to Resources.Load. A null prefab
	/// leaves id null and t 0, and t is recorded only while the timer is active.
	/// </summary>
	public EDSaverFloorRespawn(GameObject prefab, WombatUITimer timer) {
		if(prefab != null) {
			this.id = prefab.name;
			if(timer.Active()) {
				this.t = timer.Remaining();
			}
		}
	}
	public string id {get; set;}
	public float t {get; set;}//time remaining on respawn timer
}

public class EDSaverRoom {
	public EDSaverRoom() {}
	public string id {get; set;}
}
public class EDSaverContainer {
	public EDSaverContainer() {}
	public int version {get; set;}
	public int actorSpawnId {get; set;}
	public List<EDSaverFloor> floors {get; set;}
	public EDSaverGamestate gameState {get; set;}

	public EDSaverHeroTrapMemory trapMemory {get; set;}

	/// <summary>
	/// Keyed by hero spawn source, which is the same value stored in each entry's source.
	/// </summary>
	public Dictionary<int, EDSaverHeroSpawn> heroes {get; set;}
	public List<ED_HERO_CLASSES> selectedHeroes {get; set;}//array in order

	public Dictionary<int, ED_BEDROCK_TYPES> bedrock { get; set; }
}

public class EDSaverIndex {
	public EDSaverIndex() {}
	/// <summary>
	/// Indexed by save slot; a new index holds four null entries.
	/// </summary>
	public EDSaverGamestate[] entries {get; set;}
}

public class EDSaverHeroSpawn {
	public EDSaverHeroSpawn() {}
	public float respawn {get; set;}
	public float respawnAt {get; set;}
	public int level {get; set;}
	public int source {get; set;}
	public EDSaverActor actor {get; set;}
	public ED_HERO_SPAWN_STATE state {get; set;}
}

public class EDSaverHeroTrapMemory {

	/// <summary>
	/// The constructor creates an empty map, so a fresh instance never has null memories.
	/// </summary>
	public EDSaverHeroTrapMemory() {
		memories = new Dictionary<int, Dictionary<int, float>>();
	}
	public Dictionary<int, Dictionary<int, float>> memories {get; set;}

}

public class EDSaverGamestate {
	public EDSaverGamestate() {}
	public int difficulty {get; set;}
	public int gameMode {get; set;}
	public int gold {get; set;}
	public float townHealth {get; set;}
	public float health {get; set;}
	public float mana {get; set;}
	public int crystals {get; set;}
	public string[] spells {get; set;}
	public float played {get; set;}
	public float score {get; set;}
	public int level {get; set;}

	public int heroesKilled { get; set; }
	public int creaturesHired { get; set; }
	public int bossesHired { get; set; }
	public int floorsBuilt { get; set; }
    /// <summary>
    /// Copies EDGameSave's flag at save time. EDGameLoad decides from its own component field, not
    /// from this value.
    /// </summary>
    public bool obfuscated {get;set;}
}

public class EDGameSave : MonoBehaviour {

    private EDGame Game;
    public bool obfuscate = false;

	void Start () {
        Game = gameObject.GetComponent<EDGame>();
	}

	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Slot -1 writes the autosave file and leaves the slot index unchanged.
    /// </summary>
    public void AutoSave() {
        Save(-1);
    }

    public void DeleteAutoSave() {
        string path = Application.persistentDataPath + "/save-auto.json";
        if(File.Exists(path)) {
            File.Delete(path);
        }
    }

	/// <summary>
	/// Non-negative slots write save-N.json and also update the index entry for that slot. Negative
	/// slots write the autosave file.
	/// </summary>
	public void Save(int saveSlot = 0) {
        Debug.Log("Save called!");

		List<EDSaverFloor> floors = new List<EDSaverFloor>();

		List<EDSaverActor> actors;
		List<EDSaverRoom> rooms;
		List<EDSaverFloorRespawn> respawns;
		EDFloorBehaviourUnits spawns;
		int i;

		EDSaverContainer data = new EDSaverContainer();
		foreach(EDFloor floor in Game.GetFloors()) {
			actors = new List<EDSaverActor>();
			rooms = new List<EDSaverRoom>();
			respawns = new List<EDSaverFloorRespawn>();
			foreach(EDRoom room in floor.GetRooms()) {
				rooms.Add(new EDSaverRoom{
					id = room.uid
				});
			}
			foreach(EDActorBase actor in floor.GetAllActors()) {	
				// Dead actors and non-companion heroes are left out. Non-companion heroes are
				// saved through the hero spawns below instead.
				if(actor.dead || (actor.type == ED_UNIT_TYPES.Hero && !actor.isCompanion)) continue;
				actors.Add(new EDSaverActor(actor));
			}
			spawns = floor.GetComponent<EDFloorBehaviourUnits>();
			if(spawns != null) {
				i = 0;
				// Prefabs and timers are paired by position, so GetSpawnTimers must have at least
				// as many entries as GetPreviousSpawns.
				foreach(GameObject prefab in spawns.GetPreviousSpawns()) {
					respawns.Add(new EDSaverFloorRespawn(prefab, spawns.GetSpawnTimers()[i]));
					i++;
				}
			}
			floors.Add(new EDSaverFloor{
				id = floor.uid,
				actors = actors,
				rooms = rooms,
				respawns = respawns,
				bedrock = floor.bedrockType
			});
		}
		data.selectedHeroes = Game.GetComponent<EDHeroSpawner>().GetSelectedHeroes();
        Dictionary<int, EDSaverHeroSpawn> heroSpawns = new Dictionary<int, EDSaverHeroSpawn>();
        foreach(EDHeroSpawn spawn in Game.GetComponent<EDHeroSpawner>().GetHeroes().Values) {
            // Dictionary.Add throws if two spawns share the same source.
            heroSpawns.Add(spawn.source, new EDSaverHeroSpawn{ respawn = spawn.respawnDuration, respawnAt = spawn.respawnAt, level = spawn.level, source = spawn.source, actor = new EDSaverActor((spawn.Actor)), state = spawn.state });
        }

		// Always four slots. A null spell leaves its slot null, and more than four spells would
		// overrun the array.
		string[] spellsArray = new string[4];
		i = 0;
		foreach(GameObject spell in Game.GameUI.GetSelectedSpells()) {
			if(spell != null) {
				spellsArray[i] = spell.name;
			}
			i++;
		}
		data.floors = floors;
        data.bedrock = Game.GetBedrockManager().GetSpecialFloors();
        data.gameState = new EDSaverGamestate{
            difficulty = Game.gameDifficulty,
            gameMode = Game.gameMode,
            health = Game.statHealth,
            mana = Game.statMana,
            gold = Game.statGold,
            townHealth = Game.statTownHealth,
            crystals = Game.statCrystals,
            spells = spellsArray,
            played = Game.GetPlayedTime(),
            score = Game.GetScore(),
            level = Game.PlayerLevel(),

			floorsBuilt = Game.statFloorsBuilt,
			heroesKilled = Game.statHeroesKilled,
			creaturesHired = Game.statCreaturesHired,
			bossesHired = Game.statBossesHired
        };
        data.heroes = heroSpawns;
		data.trapMemory = Game.GetHeroTrapMemoryManager().GetSaverObject();
        data.version = EDResolve.VERSION;
        data.actorSpawnId = Game.GetActorSpawnId();
        data.gameState.obfuscated = obfuscate;

		string path;
        if(saveSlot > -1) {
            EDSaverIndex index = EDGameSaveTools.GetIndex();
            // The slot must be below the index's entry count, which is four for a freshly created
            // index. The whole index file is rewritten on each slot save.
            index.entries[saveSlot] = data.gameState;
            EDGameSaveTools.UpdateIndex(index);
            path = Application.persistentDataPath + "/save-" + saveSlot + ".json";
        } else {
            path = Application.persistentDataPath + "/save-auto.json";
        }

		string json = Newtonsoft.Json.JsonConvert.SerializeObject(data, Formatting.Indented);
        if(obfuscate) {
            json = EDTools.Obfuscate(json);
        }
		File.WriteAllText(path, json);
	}
}

public static class EDGameSaveTools {
    public static string GetIndexPath() {
        return Application.persistentDataPath + "/save-index.json";
    }

    /// <summary>
    /// When no index file exists, this returns a fresh index with four null entries; nothing is
    /// written until UpdateIndex runs.
    /// </summary>
    public static EDSaverIndex GetIndex() {
        string path = EDGameSaveTools.GetIndexPath();
        if(System.IO.File.Exists(path)) {
			return Newtonsoft.Json.JsonConvert.DeserializeObject<EDSaverIndex>(System.IO.File.ReadAllText(path));
        }
        return new EDSaverIndex{entries = new EDSaverGamestate[4]};
    }

    /// <summary>
    /// Overwrites the index file with unindented JSON.
    /// </summary>
    public static void UpdateIndex(EDSaverIndex index) {
        System.IO.File.WriteAllText(EDGameSaveTools.GetIndexPath(), Newtonsoft.Json.JsonConvert.SerializeObject(index));
    }
}
