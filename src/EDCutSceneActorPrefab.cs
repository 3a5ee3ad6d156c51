/*
 * Holds a prefab and spawns it as a cutscene actor using its EDUnitBase.
 */
using UnityEngine;

[System.Serializable]
public class EDCutSceneActorPrefab {
	public GameObject prefab;

	public EDCutSceneActor Spawn (EDCutSceneBase cutscene) {
		return new EDCutSceneActor(cutscene, (Object.Instantiate(prefab) as GameObject).GetComponent<EDUnitBase>());
	}
}
