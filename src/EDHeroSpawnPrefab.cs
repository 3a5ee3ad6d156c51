/*
 * Inspector data for one hero choice: its class, its role and an actor prefab for each of the low,
 * mid and high tiers.
 */
using UnityEngine;

public class EDHeroSpawnPrefab : MonoBehaviour {

	public ED_HERO_CLASSES heroClass;
	public ED_HERO_ROLES heroRole;
	public GameObject actorLowPrefab;
	public GameObject actorMidPrefab;
	public GameObject actorHighPrefab;
}
