/*
 * Spawns the dungeon master at the floor's centre region on Awake; the prefab must spawn an
 * EDActorDungeonMaster, or the cast fails.
 */
using UnityEngine;

public class EDFloorBehaviourLair : MonoBehaviour {

	public GameObject dungeonMaster;

	private EDActorDungeonMaster DungeonMaster;

	void Awake () {
		EDFloor Floor = GetComponent<EDFloor>();
		DungeonMaster = (EDActorDungeonMaster)Floor.SetActorSpawn(dungeonMaster, Floor.GetCenterRegion());
	}

	public EDActorDungeonMaster DungeonMasterUnit () {
		return DungeonMaster;
	}
}
