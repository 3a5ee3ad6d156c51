/*
 * Unit subtype that adds an attack-animation easing flag; Start runs the inherited Init.
 */
using UnityEngine;

public class EDUnitAttacker : EDUnitBase {
	
	public bool easeIntoAttackAnimation  = false;

	void Start () {
		Init();
	}

	public void Init() {
		base.Init();
	}
}
