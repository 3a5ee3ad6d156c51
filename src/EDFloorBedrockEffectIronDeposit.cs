/*
 * A floor component that gives each dungeon creature spawned on the floor an incoming-damage
 * effect built from the config, lasting as long as the creature does.
 */
using UnityEngine;

// Creatures spawned on the floor take less damage
public class EDFloorBedrockEffectIronDeposit : MonoBehaviour {

	private EDBedrockConfigIronDeposit config;

	public void Set (EDBedrockConfigIronDeposit c) {
		config = c;
		GetComponent<EDFloor>().onActorSpawn += Hook_ActorSpawn;
	}

	public void Hook_ActorSpawn (object sender, EDActorEvent e) {
		// Only creatures of the Dungeon group receive the armour; heroes spawning here do not.
		if (e.Actor.group != ED_ACTOR_GROUPS.Dungeon) {
			return;
		}
		EDActorEffect armour = new EDActorEffectModIncomingDamage(config.damageTaken);
		armour.uid = "bedrock.iron-deposit";
		// float.MaxValue as duration keeps the effect on for the creature's whole life.
		armour.Set(e.Actor, float.MaxValue);
		e.Actor.AddEffect(armour);
	}
}
