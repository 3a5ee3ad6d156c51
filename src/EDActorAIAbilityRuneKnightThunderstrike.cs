/*
 * Channeled ability whose Execute shows an upward lightning strike on the target and deals
 * damageMod times the actor's damage as magic, half by default.
 */
using UnityEngine;

// Blue rune
public class EDActorAIAbilityRuneKnightThunderstrike : EDActorAIChanneledAbility 
{
	public GameObject lightningTemplate;
	public float damageMod = 1.0f/2.0f;

	public override void Execute ()
	{
		EDActorBase target = GetTarget ();
		target.ShowLightningStrikeVisual(lightningTemplate, null, ED_DIRECTION.Up);
		target.DealDamage(actor.StatDamage() * damageMod, ED_ACTOR_DEATH_SOURCES.Actor, actor, ED_DAMAGE_TYPE.Magic);
	}
}
