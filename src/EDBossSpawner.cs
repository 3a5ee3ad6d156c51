/*
 * Periodically offers the player a boss for a floor whose theme matches a pool entry that is not
 * yet spawned. Update calls CheckSpawn unless the game is paused, and only one offer is pending at
 * a time. EDBossSpawnPending holds the offer with a deadline. Validate records the units behaviour
 * that took the boss, and Invalidate drops the offer. LoadBoss marks a pool entry as spawned for a
 * boss that already exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class EDBossSpawnPrefab
{
	public ED_FLOOR_THEMES theme;
	public GameObject actor;
	public EDFloorBehaviourUnits spawned;

	public bool Spawned()
	{
		return (spawned != null && spawned.hasBoss == true);
	}
}

public class EDBossSpawnPending
{
	public GameObject actor;
	public EDFloor Floor;
	public float pendingUntil;
	public EDBossSpawnPrefab Spawn;

	public EDBossSpawnPending(EDFloor F, EDBossSpawnPrefab spawn, float d = 60f)
	{
		this.Floor = F;
		this.actor = spawn.actor;
		// The offer expires d seconds after creation, 60 by default; Validate and Invalidate end
		// it at once by zeroing the deadline.
		this.pendingUntil = Time.time + d;
		this.Spawn = spawn;
	}

	public void Validate(EDFloorBehaviourUnits units)
	{
		Spawn.spawned = units;
		pendingUntil = 0f;
	}

	public void Invalidate()
	{
		pendingUntil = 0f;
	}

	public bool Valid()
	{
		return Time.time < pendingUntil;
	}
}

public class EDBossSpawner : MonoBehaviour {

	public EDBossSpawnPrefab[] pool;
	public EDGame Game;

	public int limiter = 5;
	public float interval = 120f;
	private float nextCheck;

	private EDBossSpawnPending pendingSpawn;

	void Start()
	{
		Game = GetComponent<EDGame> ();
	}

	void Update()
	{
		if (Game.Paused())
			return;

		CheckSpawn ();
	}

	public void LoadBoss(EDActorBoss boss)
	{
		foreach (EDBossSpawnPrefab spawn in pool)
		{
			if (spawn.actor.name == boss.fromPrefab.name && spawn.theme == boss.Home.Floor.theme && spawn.Spawned() == false)
			{
				spawn.spawned = boss.Home.Floor.GetComponent<EDFloorBehaviourUnits>();
				break;
			}
		}
	}

	public void CheckSpawn()
	{
		if (pendingSpawn != null && pendingSpawn.Valid() == true)
			return;

		if (Time.time < nextCheck)
			return;

		nextCheck = Time.time + interval;

		// One boss is allowed per limiter floors beyond the first two. For example, 17 floors with
		// limiter 5 give (17-2)/5 = 3, since integer division already floors.
		int max = Mathf.FloorToInt((Game.GetFloors().Count-2)/limiter);
		int count = 0;

		foreach (EDBossSpawnPrefab spawn in pool)
		{
			if (spawn.Spawned())
				count++;
		}

		if (count >= max)
			return;

		EDFloorBehaviourUnits B;

		List<EDBossSpawnPrefab> ready = new List<EDBossSpawnPrefab>();
		List<EDFloorBehaviourUnits> selection = new List<EDFloorBehaviourUnits>();

		foreach (EDFloor F in Game.GetFloors())
		{
			B = F.GetComponent<EDFloorBehaviourUnits>();
			if (B != null)
			{
				if (B.hasBoss == true) continue;

				foreach (EDBossSpawnPrefab spawn in pool)
				{
					if (spawn.Spawned() == false)
					{
						if (spawn.theme == F.theme)
						{
							// An entry is added once per matching floor, so a theme with more free
							// floors is more likely to be picked.
							ready.Add(spawn);
						}
					}
				}
			}
		}

		if (ready.Count == 0) return;

		EDBossSpawnPrefab select = ready[Random.Range(0, ready.Count)];

		foreach (EDFloor F in Game.GetFloors())
		{
			B = F.GetComponent<EDFloorBehaviourUnits>();
			if (select.theme == F.theme && B != null && B.hasBoss == false)
			{
				selection.Add(B);
			}
		}
		if (selection.Count == 0 || select == null) return;

		B = selection[Random.Range(0, selection.Count)];

		if (B == null) return;

		// The same pending object is handed to the control bar button and to the notification
		// callback, and both open the hire UI for it.
		pendingSpawn = new EDBossSpawnPending(B.Floor, select);

		Game.GameUI.GetControlBar ().ToggleHireBossButton (pendingSpawn);

		Game.Notify (Game.notifyIconAttention, "A mighty creature wants to establish it's lair", string.Empty, false, delegate(EDUINotifyMessage note) {
			Game.GameUI.ShowHireBossUI (pendingSpawn);
		});
	}
}
