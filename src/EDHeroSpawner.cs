/*
 * Picks three heroes from a prefab pool, keeps one respawn slot per chosen hero and brings each
 * hero back on a timer. One of the SetHeroes methods must run first to fill selectedHeroes. The
 * first Spawn call then builds dead slots keyed by slot index. After that, Update calls Spawn
 * about once per second to tick each countdown and instantiate the prefab that matches the slot's
 * level. Deaths return through HookActorDeath, which marks the slot dead, drops its actor and
 * raises its level. InstantRespawn lets the player skip a countdown in exchange for gold.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Used by FindSpawn, which calls it only for slots that currently have an actor.
/// </summary>
public delegate bool HeroSpawnSearchCondition(EDHeroSpawn Spawn);

[System.Serializable]
public class EDInstantSpawnRewardConfig {
    public int rewardCrystalsLevel = 10;
    public int goldPerLevel = 1;  // It multiplies the initial hero gold drop
    /// <summary>
    /// A probability from 0 to 1, compared against a uniform roll.
    /// </summary>
    public float rewardCrystalsChance = 0.1f;
}

public class EDHeroSpawner : MonoBehaviour{

	public GameObject[] poolOfHeroes;
	/// <summary>
	/// Chosen prefab instances in slot order; the index into this list equals EDHeroSpawn.source.
	/// </summary>
	List<EDHeroSpawnPrefab> selectedHeroes;
	Dictionary<int, EDHeroSpawn> Heroes;
	public int upgradeToMid = 2;  // Levels to get to mid spawn
	public int upgradeToHigh = 3;  // Levels to get to high spawn
	public float respawnTime = 30f;
	/// <summary>
	/// Time.time at which the next countdown tick is due.
	/// </summary>
	private float nextCheck = 0;
    public ED_HERO_CLASSES testHero;
    public int testLevel;
	public bool ready = false;
    public EDInstantSpawnRewardConfig instantSpawnReward;

	EDGame Game;
	WombatManager manager;

	void Awake(){
		Game = GetComponent<EDGame>();
		// Its left edge decides where respawned heroes enter the overworld.
		manager = Camera.main.GetComponent<WombatManager>();
		Heroes = new Dictionary<int, EDHeroSpawn>();  
	}

	public List<ED_HERO_CLASSES> GetSelectedHeroes() {
		List<ED_HERO_CLASSES> r = new List<ED_HERO_CLASSES>();
		foreach (EDHeroSpawnPrefab p in selectedHeroes) {
			r.Add(p.heroClass);
		}
		return r;
	}

	public ED_HERO_CLASSES GetSelectedHeroClass(int source) {
		return selectedHeroes[source].heroClass;
	}

	/// <summary>
	/// Each class is matched by instantiating the whole pool, keeping the instances whose class
	/// matches and destroying the rest, with the three passes run in a, b, c order. Slot order
	/// follows a, b, c only while each class occurs once in the pool: a missing class yields fewer
	/// slots and a duplicated one yields extra. Kept instances are parented to the spawner.
	/// </summary>
	public void SetHeroesManual(ED_HERO_CLASSES a, ED_HERO_CLASSES b, ED_HERO_CLASSES c){
		// This is used for testing purposes. This heroes are always on.
        if (testHero > ED_HERO_CLASSES.None) {
            a = testHero;
            b = testHero;
            c = testHero;
        }
		selectedHeroes = new List<EDHeroSpawnPrefab>();
		EDHeroSpawnPrefab p;
		GameObject g;
		foreach (GameObject go in poolOfHeroes) {
			g = Instantiate(go) as GameObject;
			g.transform.parent = transform;
			p = g.GetComponent<EDHeroSpawnPrefab>();
			if(p.heroClass == a){
				selectedHeroes.Add(p);
			} else {
				Destroy(g);
			}
		}
		foreach (GameObject go in poolOfHeroes) {
			g = Instantiate(go) as GameObject;
			g.transform.parent = transform;
			p = g.GetComponent<EDHeroSpawnPrefab>();
			if(p.heroClass == b){
				selectedHeroes.Add(p);
			} else {
				Destroy(g);
			}
		}
		foreach (GameObject go in poolOfHeroes) {
			g = Instantiate(go) as GameObject;
			g.transform.parent = transform;
			p = g.GetComponent<EDHeroSpawnPrefab>();
			if(p.heroClass == c){
				selectedHeroes.Add(p);
			} else {
				Destroy(g);
			}
		}
	}

	public void SetHeroesRandomByRole() {
		Dictionary<ED_HERO_ROLES, List<ED_HERO_CLASSES>> heroList = new Dictionary<ED_HERO_ROLES, List<ED_HERO_CLASSES>>();
		List<ED_HERO_CLASSES> roleHeroList;
		EDHeroSpawnPrefab p;
		List<ED_HERO_ROLES> roleList = new List<ED_HERO_ROLES>();
		roleList.Add(ED_HERO_ROLES.Tank);
		roleList.Add(ED_HERO_ROLES.Flank);
		roleList.Add(ED_HERO_ROLES.Range);

		// Prefabs are instantiated only to read their role and class, then destroyed. Each role
		// needs at least one hero in the pool.
		foreach (ED_HERO_ROLES r in roleList) {
			roleHeroList = new List<ED_HERO_CLASSES>();
			heroList[r] = roleHeroList;
			foreach (GameObject go in poolOfHeroes) {
				p = (Instantiate(go) as GameObject).GetComponent<EDHeroSpawnPrefab>();
				if (p.heroRole == r) {
					roleHeroList.Add(p.heroClass);
				}
				Destroy(p.gameObject);
			}
		}

		ED_HERO_CLASSES[] heroClasses = new ED_HERO_CLASSES[3];
		ED_HERO_ROLES selectedRole;
		// Each slot draws a role that has not been used yet, so the three heroes cover Tank, Flank
		// and Range in a random order.
		for (int i = 0; i < 3; i++) {
			selectedRole = roleList[Random.Range(0, roleList.Count)];
			roleList.Remove(selectedRole);
			roleHeroList = heroList[selectedRole];
			heroClasses[i] = roleHeroList[Random.Range(0, roleHeroList.Count)];
			Debug.Log("Selecting "+heroClasses[i]+" for role "+selectedRole);
			roleHeroList.Remove(heroClasses[i]);
		}
		SetHeroesManual(heroClasses[0], heroClasses[1], heroClasses[2]);
	}

	public void SetHeroesRandom(){
		List<EDHeroSpawnPrefab> pool = new List<EDHeroSpawnPrefab>();
		foreach (GameObject go in poolOfHeroes) {
			// The pool needs at least three entries for the three draws below.
			pool.Add((Instantiate(go) as GameObject).GetComponent<EDHeroSpawnPrefab>());
		}

		EDHeroSpawnPrefab w1 = pool[Random.Range(0, pool.Count)];
		pool.Remove(w1);
		EDHeroSpawnPrefab w2 = pool[Random.Range(0, pool.Count)];
		pool.Remove(w2);
		EDHeroSpawnPrefab w3 = pool[Random.Range(0, pool.Count)];
		pool.Remove(w3);
		// SetHeroesManual makes its own instances, so all the temporary ones here are destroyed
		// afterwards.
		SetHeroesManual(w1.heroClass, w2.heroClass, w3.heroClass);
		Destroy(w1.gameObject);
		Destroy(w2.gameObject);
		Destroy(w3.gameObject);
		foreach (EDHeroSpawnPrefab p in pool) {
			Destroy(p.gameObject);
		}
	}

	public void Reset(){
		Heroes.Clear();
	}
	
	void Update(){

		// Nothing runs until ready is true, and only the empty-dictionary branch of Spawn sets it,
		// so that first Spawn call has to come from outside Update.
		if (Game.Paused() || ! ready) {
			return;
		}

		float now = Time.time;
		if (now > nextCheck) {
			Spawn();
			// Countdowns are counted in ticks, one per second of unpaused play.
			nextCheck = now + 1; 
		}
	}

	/// <summary>
	/// Creates a slot directly, with or without an actor; Dictionary.Add throws if that source
	/// already has a slot.
	/// </summary>
	public EDHeroSpawn Spawn(int source, GameObject prefab, ED_HERO_SPAWN_STATE state, float respawnTime, int level){
		EDHeroSpawn s;
		
		s = new EDHeroSpawn(prefab != null ? (Instantiate(prefab) as GameObject).GetComponent<EDActorHero>() : null, state, respawnTime, source);
		s.level = level;
		if (s.Actor != null) {
			s.Actor.Game = Game;
			s.Actor.Spawn = s;
			s.Actor.Spawner = this;
			s.Actor.onDeath += new EDActorDeathEventHandler(HookActorDeath);
			s.Actor.statModLevel = s.level;
			Game.HeroDifficultyAdjust(s.Actor);
		}
		Heroes.Add(source, s);
		return s;
	}

	public void Spawn () {

		EDUIControlBar cb = Game.GameUI.GetControlBar();

		// On the first pass every slot starts dead with no actor, so heroes enter through the
		// respawn path below.
		if(Heroes.Values.Count == 0) {
			cb.GetHeroIndicator(0).SetUnknown();
			cb.GetHeroIndicator(1).SetUnknown();
			cb.GetHeroIndicator(2).SetUnknown();
			EDHeroSpawn s;
            int source_i = 0;
			foreach(EDHeroSpawnPrefab p in selectedHeroes){
                // When a test hero is set, only its slot is created, keyed by its index in
                // selectedHeroes, and the loop stops after it.
                if (testHero > ED_HERO_CLASSES.None && testHero != p.heroClass) {
                    source_i++;
                    continue;
                }
				s = new EDHeroSpawn(null, ED_HERO_SPAWN_STATE.Dead, respawnTime, source_i);
                if (testLevel > 0) {
                    s.level += testLevel;
                }
                if (testHero == ED_HERO_CLASSES.None) {
                    // Staggers first arrivals: with respawnTime 30, slots 0, 1 and 2 wait 30, 60
                    // and 90 ticks.
                    s.respawnAt += source_i * respawnTime;
                }

				Heroes.Add (source_i, s);
				source_i++;
                if (testHero > ED_HERO_CLASSES.None) {
                    break;
                }
			}
			ready = true;
			return;
		}

		GameObject prefab;
		foreach(EDHeroSpawn s in Heroes.Values){

			if(s.Respawn()){

				// With the defaults, a level 1 hero uses the low prefab, level 2 the mid prefab
				// and level 3 or higher the high prefab.
				if(s.level >= upgradeToHigh) {
					prefab = selectedHeroes[s.source].actorHighPrefab;
				} else if(s.level >= upgradeToMid) {
					prefab = selectedHeroes[s.source].actorMidPrefab;
				} else {
					prefab = selectedHeroes[s.source].actorLowPrefab;
				}

				// Actor is null after a death, so each respawn gets a fresh instance at the
				// current tier.
				if(s.Actor == null) {
					s.SetActor((Instantiate(prefab) as GameObject).GetComponent<EDActorHero>());
					s.Actor.Game = Game;
					s.Actor.Spawn = s;
					s.Actor.Spawner = this;
					s.Actor.SetVisual(ED_UNIT_ANIMATIONS.Idle);
					s.Actor.onDeath += new EDActorDeathEventHandler(HookActorDeath);
					s.Actor.statModLevel = s.level;
					Game.HeroDifficultyAdjust(s.Actor);
				}

				s.Actor.statModLevel = s.level;
				// Places the hero on the overworld just left of the camera's left edge, offset by
				// the actor's own width.
				s.Actor.MoveToFloor(Game.Overworld, manager.left - s.Actor.Width(), 0.1f);
				s.Actor.EnableAI();
				s.Actor.OnSpawn(new EDActorEvent(s.Actor, null));
				Game.AudioAlertHeroSpawn();
				cb.GetHeroIndicator(s.source).SetHero(s.Actor);
			} else {
				// Countdowns above 60 are sent as -1; for example, slot 2 at the start shows -1
				// until its 90 drops to 60.
				cb.GetHeroIndicator(s.source).SetTime(s.respawnAt <= 60 ? (int) s.respawnAt : -1);
			}
		}
	}

	public Dictionary<int, EDHeroSpawn> GetHeroes() {
		return Heroes;
	}

	public EDHeroSpawn FindSpawn(EDActorBase actor){
		EDHeroSpawn spawn;
		foreach (int i in Heroes.Keys) {
			spawn = Heroes[i];
			if (spawn.Actor == actor) {
				return spawn;
			}
		}
		return null;
	}

	public EDHeroSpawn FindSpawn(HeroSpawnSearchCondition fn){
		EDHeroSpawn spawn;
		foreach (int i in Heroes.Keys) {
			spawn = Heroes[i];
			if (spawn.Actor == null) {
				continue;
			}
			if (fn(spawn)) {
				return spawn;
			}
		}
		return null;
	}

	/// <summary>
	/// Throws if slot i does not exist. Gold scales with how much of the countdown is skipped:
	/// level 4, goldPerLevel 1 and respawnAt 15 of 30 give percent 0.5 and 2 gold. Staggered first
	/// countdowns can push percent above 1.
	/// </summary>
	public void InstantRespawn(int i){
		EDHeroSpawn h = Heroes[i];
		if (h.state == ED_HERO_SPAWN_STATE.Dead) {
			float percent = h.respawnAt / respawnTime;
			int gold = Mathf.RoundToInt(h.level * instantSpawnReward.goldPerLevel * percent);
			EDUIControlBar cb = Game.GameUI.GetControlBar();
			// A zero countdown does not revive the hero by itself; the next Spawn tick decrements
			// it and Respawn then returns true.
			h.respawnAt = 0;
			Game.IncreaseStatGold(gold, true);
			cb.GetHeroIndicator(i).ActionText(ED_ACTION_TEXT.Gold, "+"+gold);
			// The crystal bonus needs a high enough level, a lucky roll and more than three
			// quarters of the countdown skipped.
			if (h.level >= instantSpawnReward.rewardCrystalsLevel && Random.Range(0f, 1f) < instantSpawnReward.rewardCrystalsChance && percent > 0.75f) {
				Game.IncreaseStatCrystals(1);
				cb.GetHeroIndicator(i).ActionText(ED_ACTION_TEXT.Crystal, "+1");
			}
		}	
	}

	public void HookActorDeath(object sender, EDActorDeathEvent e) {
		EDHeroSpawn spawn = FindSpawn(e.Actor);
		if (spawn != null) {
			Game.GameUI.GetControlBar().GetHeroIndicator(spawn.source).SetDead();
			// State is set while Actor is still attached so that SetState can disable its AI; only
			// then is the actor dropped and the level raised for the next, stronger respawn.
			spawn.SetState(ED_HERO_SPAWN_STATE.Dead);
			spawn.Actor = null;
			spawn.level ++;
		}
    }

	public bool HasDeadHeroes() {
		foreach (EDHeroSpawn s in Heroes.Values) {
			if (s.state == ED_HERO_SPAWN_STATE.Dead) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Order follows the dictionary's enumeration, not slot number; -1 means there is no dead slot.
	/// </summary>
	public int GetFirstDeadHeroSlot() {
		foreach (EDHeroSpawn s in Heroes.Values) {
			if (s.state == ED_HERO_SPAWN_STATE.Dead) {
				return s.source;
			}
		}
		return -1;
	}

	public int GetFirstAliveHeroSlot() {
		foreach (EDHeroSpawn s in Heroes.Values) {
			if (s.state == ED_HERO_SPAWN_STATE.Alive) {
				return s.source;
			}
		}
		return -1;
	}
}
