/*
 * Builds the projectile pool from prefabsProjectiles on Start. It then runs a check that requests
 * five "arrow" objects, logs the pool status, and deactivates and re-requests each one.
 */
using UnityEngine;

public class EDObjectPools : MonoBehaviour {
	public WombatObjectPool poolProjectiles;
	public WombatObjectPoolPrefab[] prefabsProjectiles;

	void Start () {
		poolProjectiles = new WombatObjectPool(prefabsProjectiles);
		Test();
	}

	void Update () {

	}

	private void Test() {
		GameObject[] test = new GameObject[5];
		for (int i = 0; i < 5; i ++) {
			test[i] = poolProjectiles.Request("arrow");
		}
		Debug.Log("Spawned: " + test.Length);
		poolProjectiles.Status();
		for (int i = 0; i < 5; i ++) {
			test[i].SetActive(false);
			test[i] = poolProjectiles.Request("arrow");
			test[i].SetActive(false);
		}
	}
}
