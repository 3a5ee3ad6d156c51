/*
 * A floor component that sets fire to each hero entering the floor. Set subscribes it to the
 * floor's enter event. The burn and the hot overlay on the floor last for the same configured
 * time.
 */
using UnityEngine;

// Heroes entering the floor catch fire, under the hot overlay
public class EDFloorBedrockEffectLavaRock : MonoBehaviour {

	private EDBedrockConfigLavaRock config;
	private EDFloor Floor;

	public void Set (EDBedrockConfigLavaRock c) {
		config = c;
		Floor = GetComponent<EDFloor>();
		Floor.onActorEnter += Hook_ActorEnter;
	}

	public void Hook_ActorEnter (object sender, EDActorMobileEvent e) {
		if (e.Actor.group != ED_ACTOR_GROUPS.Heroes) {
			return;
		}
		e.Actor.AddEffectFire(config.burnDuration);
		Floor.Game.OverlayEnvironmentToFloor(Floor, ED_ENVIRONMENT_TYPES.Hot, config.burnDuration);
	}
}
