/*
 * Holds a shared, mutable hit-point modifier, HP_MOD, set to 3.
 */
using UnityEngine;

public static class EDGameValues {

	public static float HP_MOD = 3f;

}
