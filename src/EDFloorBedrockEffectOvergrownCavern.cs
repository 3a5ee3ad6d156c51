/*
 * A floor component that heals dungeon creatures on a timer. Set must run before the first Update,
 * which reads the config and floor it stores. Every interval it heals each living Dungeon creature
 * on the floor whose health is below its maximum by the configured amount.
 */
using UnityEngine;

// Wounded creatures on the floor regenerate at an interval
public class EDFloorBedrockEffectOvergrownCavern : MonoBehaviour {

	private EDBedrockConfigOvergrownCavern config;
	private EDFloor Floor;
	private float nextHeal;

	public void Set (EDBedrockConfigOvergrownCavern c) {
		config = c;
		Floor = GetComponent<EDFloor>();
		nextHeal = Time.time + config.interval;
	}

	void Update () {
		if (Time.time < nextHeal) {
			return;
		}
		nextHeal = Time.time + config.interval;
		foreach (EDActorBase a in Floor.GetAllActors()) {
			if (a.group == ED_ACTOR_GROUPS.Dungeon && !a.dead && a.StatHealth() < a.StatMaxHealth()) {
				a.Heal(config.heal);
			}
		}
	}
}
