/*
 * Trap unit that takes its default visual from defaultAnimation and faces right before Init.
 */
using UnityEngine;

public class EDUnitTrap : EDUnitBase {

	public ED_UNIT_TRAP_ANIMATION defaultAnimation;

	void Start () {
		defaultVisual = (int)defaultAnimation;
		Flip (ED_DIRECTION.Right);
		Init();
	}
}
