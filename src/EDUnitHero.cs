/*
 * Attacker subtype whose Start runs Init to apply its default visual.
 */
using UnityEngine;

public class EDUnitHero : EDUnitAttacker {

	void Start () {
		Init();
	}
}
