/*
 * Score points for each action, kept as mutable static integers.
 */
using UnityEngine;

public static class EDScoreTable {

	public static int BUILD_FLOOR = 10;
	public static int UPGRADE_UNIT = 1;
	public static int KILL_HERO = 5;
	public static int HIRE_UNIT = 1;
	public static int HIRE_BOSS = 1;
}
