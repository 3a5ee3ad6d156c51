/*
 * A floor component that chills every hero entering the floor. Set subscribes it to the floor's
 * enter event. Each entry gives that hero a speed penalty for a set time, tints it frozen and
 * overlays the cold look on the floor for the same time.
 */
using UnityEngine;

// Heroes entering the floor are chilled: slowed and tinted frozen, under the cold overlay
public class EDFloorBedrockEffectIceCave : MonoBehaviour {

	private EDBedrockConfigIceCave config;
	private EDFloor Floor;

	public void Set (EDBedrockConfigIceCave c) {
		config = c;
		Floor = GetComponent<EDFloor>();
		Floor.onActorEnter += Hook_ActorEnter;
	}

	public void Hook_ActorEnter (object sender, EDActorMobileEvent e) {
		if (e.Actor.group != ED_ACTOR_GROUPS.Heroes) {
			return;
		}
		// The speed stat is reduced by the config's slow, for example by 0.5 with the default
		// value.
		EDActorEffect chill = new EDActorEffectStatMod(ED_STAT_TYPES.Speed, -config.slow);
		chill.uid = "bedrock.ice-cave";
		chill.Set(e.Actor, config.duration);
		e.Actor.AddEffect(chill);
		Floor.Game.EffectTintActor(e.Actor, ED_ACTOR_EFFECT_TINTS.Frozen, config.duration);
		Floor.Game.OverlayEnvironmentToFloor(Floor, ED_ENVIRONMENT_TYPES.Cold, config.duration);
	}
}
