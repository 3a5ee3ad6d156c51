/*
 * Manages a floor's creature spawns per region, using parallel arrays indexed by region and sized
 * by the floor's spawn region count. Each region has a spawn spiral, a respawn gauge, a current
 * actor, the prefab last spawned there and a respawn timer. Update advances the timers and drives
 * the gauges. When a timer ends, the region's previous prefab is spawned again and becomes
 * current. A boss takes the centre region and clears any respawn timer there.
 */
using UnityEngine;

public class EDFloorBehaviourUnits : MonoBehaviour {

	public GameObject spiralPrefab;
	public GameObject[] unitPool;
	public GameObject trap;
	public int limitTraps = 1;
	public float respawnTime = 10f;
	[HideInInspector]
	public bool hasBoss = false;
	[HideInInspector]
	public EDFloor Floor;

	private EDSpawnSpiral[] spirals;
	private EDRespawnGauge[] gauges;
	private EDActorBase[] currentSpawns;
	private GameObject[] previousSpawns;
	private WombatUITimer[] spawnTimers;

	void Awake () {
		Floor = GetComponent<EDFloor>();
		int n = Floor.spawn_regions;
		spirals = new EDSpawnSpiral[n];
		gauges = new EDRespawnGauge[n];
		currentSpawns = new EDActorBase[n];
		previousSpawns = new GameObject[n];
		spawnTimers = new WombatUITimer[n];
		for (int i = 0; i < n; i++) {
			// Each spiral sits at its region's spawn point and knows its floor and region, and its
			// gauge shows that region's respawn progress.
			spirals[i] = (Instantiate(spiralPrefab) as GameObject).GetComponent<EDSpawnSpiral>();
			spirals[i].SetParent(gameObject, -1.5f);
			spirals[i].Move(Floor.GetRegionSpawnPoint(i), 0.1f);
			spirals[i].Floor = Floor;
			spirals[i].region = i;
			gauges[i] = spirals[i].gauge.GetComponent<EDRespawnGauge>();
			spawnTimers[i] = new WombatUITimer();
		}
	}

	void Update () {
		for (int i = 0; i < spawnTimers.Length; i++) {
			spawnTimers[i].Update();
			// A gauge is visible only while its timer runs and then shows the timer's progress.
			gauges[i].Toggle(spawnTimers[i].Active());
			if (spawnTimers[i].Active()) {
				gauges[i].SetState(spawnTimers[i].ProgressPercentage());
			}
		}
	}

	public void SetCurrentSpawn (EDActorBase actor, bool hideSpiral, bool keepAsPrevious) {
		// The region comes from the actor's home, so the home must be set before this call.
		int region = actor.Home.region;
		currentSpawns[region] = actor;
		if (hideSpiral) {
			ToggleSpiral(region, false);
		}
		if (keepAsPrevious) {
			SetPreviousSpawn(actor.fromPrefab, region);
		}
	}

	public void ToggleSpiral (int region, bool b) {
		spirals[region].Toggle(b);
	}

	public void SetPreviousSpawn (GameObject prefab, int region) {
		previousSpawns[region] = prefab;
	}

	// t of 0 takes the floor's respawn time; nothing respawns while the region's actor lives or without a previous spawn
	public void StartRespawnTimer (int region, float t) {
		if (previousSpawns[region] == null || (currentSpawns[region] != null && !currentSpawns[region].dead)) {
			return;
		}
		// With t 0 the floor's respawnTime of 10 is used; the callback spawns the region's
		// previous prefab as read when the timer ends, hides the spiral and keeps that prefab for
		// the next respawn.
		spawnTimers[region].Set(t > 0 ? t : respawnTime, new WombatUITimerCallback(() => {
			SetCurrentSpawn(Floor.SetActorSpawn(previousSpawns[region], region), true, true);
		}));
	}

	public bool RespawnTimerRunning (int region) {
		return !spawnTimers[region].Idle();
	}

	public bool SpawnIsReady (int region) {
		// A region is free only with no actor recorded and no timer running; a dead actor still
		// recorded does not count as free.
		return currentSpawns[region] == null && spawnTimers[region].Idle();
	}

	// The boss takes the centre region; the creature it replaces comes back there after the boss falls
	public void AddBoss (GameObject prefab) {
		AddBoss((EDActorBoss)Floor.SetActorSpawn(prefab, Floor.GetCenterRegion()));
	}

	public void AddBoss (EDActorBoss boss) {
		int region = Floor.GetCenterRegion();
		// Any other actor in the centre is destroyed, but its prefab stays in previousSpawns.
		if (currentSpawns[region] != null && currentSpawns[region] != boss) {
			Destroy(currentSpawns[region].gameObject);
		}
		spawnTimers[region].Reset();
		boss.Home = new EDActorHome(Floor, region);
		currentSpawns[region] = boss;
		ToggleSpiral(region, false);
		hasBoss = true;
	}

	public void RemoveBoss () {
		// Only the flag is cleared; the boss stays the centre's current spawn.
		hasBoss = false;
	}

	/// <summary>
	/// These getters return the live arrays, not copies.
	/// </summary>
	public EDActorBase[] GetCurrentSpawns () {
		return currentSpawns;
	}

	public GameObject[] GetPreviousSpawns () {
		return previousSpawns;
	}

	public WombatUITimer[] GetSpawnTimers () {
		return spawnTimers;
	}
}
