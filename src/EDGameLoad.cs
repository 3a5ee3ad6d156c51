/*
 * Rebuilds a game from a JSON save file in a fixed order of passes. Floors and their rooms are
 * spawned from Resources prefabs first, then saved actors are placed on them, then empty spawn
 * slots get respawn timers, then hero spawns are recreated. Owner links are resolved by spawn id
 * only after every actor exists. Stats, game mode, score and selected spells come last, and a
 * timer ticked in Update runs one town call shortly after. LoadExtra replays actor flags for both
 * the actor pass and the hero pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class EDGameLoad : MonoBehaviour {

	public List<GameObject> floorPrefabs;
	public List<GameObject> actorPrefabs;
	public List<GameObject> roomPrefabs;

    public bool obfuscate = false;

    /// <summary>
    /// Created in Awake so it exists before any Update tick or Load call; Update advances it every
    /// frame, which is what lets the callback set at the end of Load fire.
    /// </summary>
    private WombatUITimer delayedLoad;

    private EDGame Game;

    void Awake() {
        delayedLoad = new WombatUITimer();
    }
    void Start () {
        Game = gameObject.GetComponent<EDGame>();
    }

    void Update () {
        delayedLoad.Update();
    }

    /// <summary>
    /// Slot 0 and up reads save-N.json, and any negative number reads the autosave file. A missing
    /// file leaves the game untouched. The JSON must match the EDSaverContainer shape that
    /// EDGameSave.Save writes.
    /// </summary>
    public void Load(int saveGame = 0) {
        Debug.Log("LOAD GAME CALLED " + saveGame);
        string path;
        if(saveGame > -1) {
            path = Application.persistentDataPath + "/save-" + saveGame + ".json";
        } else {
            path = Application.persistentDataPath + "/save-auto.json";
        }
        // Fetched again because Load can run before Start has cached the component.
        Game = gameObject.GetComponent<EDGame>();
        if(System.IO.File.Exists(path)) {
            string json = System.IO.File.ReadAllText(path);
            // This is the same EDTools call that EDGameSave applies before writing, so both
            // components need this flag set alike.
            if(obfuscate) {
                json = EDTools.Obfuscate(json);
            }
            int i = 0;
            EDSaverContainer container = Newtonsoft.Json.JsonConvert.DeserializeObject<EDSaverContainer>(json);
            List<GameObject> rooms;
            EDFloor floor;
			EDFloorBehaviourUnits behaviour;
            foreach(EDSaverFloor sfloor in container.floors) {
                rooms = new List<GameObject>();
                foreach(EDSaverRoom sroom in sfloor.rooms) {
                    rooms.Add(Resources.Load(sroom.id) as GameObject);
                }
                floor = Game.SpawnFloor(Resources.Load(sfloor.id) as GameObject, true, rooms.ToArray());
                // Bedrock floors take no benefit; every other floor gets the bedrock type it was
                // saved with.
                if(floor.floorType != ED_FLOOR_TYPES.Bedrock) {
                    Game.GetBedrockManager().ApplyBedrockBenefitToFloor(floor, sfloor.bedrock);
                }
                if(floor.floorType == ED_FLOOR_TYPES.Overworld) {
                    Game.SetOverworld(floor);
                } else if(floor.floorType == ED_FLOOR_TYPES.Lair) {
                    Game.Lair = floor;
                }

				behaviour = floor.GetComponent<EDFloorBehaviourUnits>();
				if(behaviour != null) {
					i = 0;
					// The position in this list is the spawn slot index in EDFloorBehaviourUnits.
					// A saved t above 0 resumes that slot's timer, so t = 12.5 restarts slot i
					// with 12.5.
					foreach(EDSaverFloorRespawn respawn in sfloor.respawns) {
						behaviour.SetPreviousSpawn(Resources.Load(respawn.id) as GameObject, i);
						if(respawn.t > 0) {
							behaviour.StartRespawnTimer(i, respawn.t);
						}
						i++;
					}
				}
            }
            Game.statHeroesKilled = container.gameState.heroesKilled;
			i = 0;
			EDFloor[] floors = Game.GetFloors().ToArray();
			EDBossSpawner bspawner = Game.GetComponent<EDBossSpawner>();
			Dictionary<string, EDSaverActor> summoners = new Dictionary<string, EDSaverActor>();
            // Counter i follows the saved floor order and indexes Game.GetFloors(). This relies on
            // the floors being listed in the order they were spawned above, so each actor lands on
            // the floor it was saved under.
            foreach(EDSaverFloor sfloor in container.floors) {
                foreach(EDSaverActor sactor in sfloor.actors) {
                    if(sactor.unitType == ED_UNIT_TYPES.Hero && sactor.ownedBy==0) {
						summoners[sactor.id] = sactor;
					}
                    // An actor saved from a null source has no pos, and this skips it.
                    if(sactor.pos != null) {
						// home.floor is a floor level from save time and is used directly as an
						// index into the floor list.
						EDActorHome home = new EDActorHome(floors[sactor.home.floor], sactor.home.region);
						EDActorBase actor;
						if(sactor.unitType == ED_UNIT_TYPES.DungeonMaster) {
							actor = Game.DungeonMasterUnit();
						} else {
							actor = Game.InstantiateActor(Resources.Load(sactor.id) as GameObject, false);
						}
						// Bosses are registered with their floor and the boss spawner instead of
						// getting a home. Non-boss actors with home level 0 get no home at all.
						if(actor.GetComponent<EDActorBoss>() != null) {
							behaviour = home.Floor.GetComponent<EDFloorBehaviourUnits>();
							if(behaviour != null) {
								behaviour.AddBoss(actor.GetComponent<EDActorBoss>());
								bspawner.LoadBoss(actor.GetComponent<EDActorBoss>());
							}
						} else if(sactor.home.floor > 0) {
							// An owned actor (ownedBy above 0) gets a home but is not made the
							// floor's current spawn. Its owner is linked later, once heroes exist.
							bool setCurrent = sactor.ownedBy > 0?false:true;
							actor.SetHome(home, setCurrent);
							behaviour = home.Floor.GetComponent<EDFloorBehaviourUnits>();
							if(behaviour != null && setCurrent) {
								behaviour.SetCurrentSpawn(actor, true, true);
							}
						}
                        actor.MoveToFloor(floors[i], EDTools.SanitizedFloat(sactor.pos.x, 0), EDTools.SanitizedFloat(sactor.pos.y, 0));
                        actor.Load(sactor);
						LoadExtra(actor, sactor.extra);
                    }
                }
                i++;
            }
			EDActorBase attacker, summoner;
			// Save skips dead actors, so a slot whose actor had died comes back empty. Any such
			// slot that has a stored prefab and no running timer gets its timer started with 0.
			foreach(EDFloor floor2 in Game.GetFloors()) {
				behaviour = floor2.GetComponent<EDFloorBehaviourUnits>();
				if(behaviour != null) {
					int index = 0;
					foreach(EDActorBase actor in behaviour.GetCurrentSpawns()) {
						if(!behaviour.RespawnTimerRunning(index)) {
							if(actor == null || actor.dead) {
								if(behaviour.GetPreviousSpawns()[index] != null) {
									behaviour.StartRespawnTimer(index, 0);
								}
							}
						}
						index++;
					}
				}
			}
            EDHeroSpawner heroSpawner = Game.GetComponent<EDHeroSpawner>();
			heroSpawner.Reset();
            Game.SetDifficulty(container.gameState.difficulty);
            if(container.selectedHeroes != null) {
                // A saved selection must hold at least three classes. Without a selection, heroes
                // are picked at random by role.
                heroSpawner.SetHeroesManual(container.selectedHeroes[0], container.selectedHeroes[1], container.selectedHeroes[2]);
            } else {
                heroSpawner.SetHeroesRandomByRole();
            }
            foreach(EDSaverHeroSpawn sspawn in container.heroes.Values) {
                EDHeroSpawn spawn = heroSpawner.Spawn(sspawn.source, (sspawn.actor.id != null) ? (Resources.Load(sspawn.actor.id) as GameObject) : null, sspawn.state, sspawn.respawn, sspawn.level);
				Debug.Log("heroSpawn " + sspawn.source + " " + sspawn.respawn);
                // A respawnAt above 0 marks a hero waiting to return: level 1 shows as unknown and
                // higher levels as dead. Otherwise the indicator shows the spawned actor.
                if(sspawn.respawnAt > 0) {
                    spawn.respawnAt = sspawn.respawnAt;
                    if(sspawn.level == 1) {
                        Game.GameUI.GetControlBar().GetHeroIndicator(sspawn.source).SetUnknown();
                    } else {
                        Game.GameUI.GetControlBar().GetHeroIndicator(sspawn.source).SetDead();
                    }
                } else {
                    Game.GameUI.GetControlBar().GetHeroIndicator(sspawn.source).SetHero(spawn.Actor);
                }
                if(spawn.Actor != null) {
                    // A hero saved without a position is placed on the overworld at x -10, y 0.1.
                    // Its state is loaded only when the saved actor had an id.
                    if(sspawn.actor.pos != null) {
                        spawn.Actor.MoveToFloor(floors[sspawn.actor.floorIndex], EDTools.SanitizedFloat(sspawn.actor.pos.x, 0), EDTools.SanitizedFloat(sspawn.actor.pos.y, 0));
                    } else {
                        spawn.Actor.MoveToFloor(Game.Overworld, -10, 0.1f);
                    }
                    if(sspawn.actor.id != null) {
                        spawn.Actor.Load(sspawn.actor);
						LoadExtra(spawn.Actor, sspawn.actor.extra);
                    }
                }
            }
            heroSpawner.ready = true;
			// This pass must run after the hero spawns, because FindActorBySpawnId needs both
			// actors present. A pair where either one is missing stays unlinked.
			foreach(EDSaverFloor sfloor in container.floors) {
				foreach(EDSaverActor sactor in sfloor.actors) {
					if(sactor.ownedBy > 0) {
						attacker = Game.FindActorBySpawnId(sactor.spawnId);
						summoner = Game.FindActorBySpawnId(sactor.ownedBy);
						if(attacker != null && summoner != null) {
							attacker.OwnedBy = summoner;
						}
					}
				}
			}
            Game.GetHeroTrapMemoryManager().LoadFromSaver(container.trapMemory);
            Game.GetBedrockManager().LoadFromSaver(container.bedrock);
            Game.SetGameMode(container.gameState.gameMode);
            Game.statTownHealth = container.gameState.townHealth;
            Game.statGold = container.gameState.gold;
            Game.statMana = container.gameState.mana;
            Game.statCrystals = container.gameState.crystals;
            Game.statCreaturesHired = container.gameState.creaturesHired;
            Game.statBossesHired = container.gameState.bossesHired;
            Game.statFloorsBuilt = container.gameState.floorsBuilt;
            // This is derived, not stored: a town health of 0 or below, for example 0, marks the
            // town destroyed.
            Game.statTownDestroyed = (Game.statTownHealth <= 0);
            Game.SetScore((int)container.gameState.score);
            Game.SetPlayedTime(container.gameState.played);
            // A spawn id of 0 leaves the game's current counter as it is.
            if(container.actorSpawnId > 0) {
                Game.SetActorSpawnId(container.actorSpawnId);
            }
            Game.UpdateUI(false);
            // Calls DamageTown with 0 damage about 0.1 seconds later, through the timer that
            // Update ticks.
            delayedLoad.Set(0.1f, new WombatUITimerCallback(() => { Game.DamageTown(0, true); }));
			// Save writes a four-slot array with null for each empty slot. Nulls stay null here,
			// so each spell keeps its slot position.
			GameObject[] spells = new GameObject[4];
			i = 0;
			foreach(string spell in container.gameState.spells) {
				if(spell != null) {
					spells[i] = Resources.Load(spell) as GameObject;
				}
				i++;
			}
			Game.GameUI.SetSelectedSpells(spells);
        }
	}

	/// <summary>
	/// Replays string flags stored on an actor; a null list means there are none. For
	/// "prophet.convert" the actor gets an EDActorAIInvade at priority 100, a mind-control effect
	/// of 3600, and the same flag set again.
	/// </summary>
	public void LoadExtra(EDActorBase actor, List<System.String> extra) {
		if(extra == null) { return; }
		foreach(string e in extra) {
			if(e == "prophet.convert") {
				EDActorAIInvade convert = actor.AddAI<EDActorAIInvade>();
				convert.priority = 100;
				actor.AddEffectMindControl(3600);
				actor.SetExtra("prophet.convert", true);
			}
		}
	}
}
