/*
 * Deals StatDamage times damageMod to the target as Spell damage of damageType, with a null
 * source.
 */
using UnityEngine;

public class EDActorAIAbilityProcDamage : EDActorAIAbilityProc 
{
	public ED_DAMAGE_TYPE damageType;
	public float damageMod = 1.0f;

	public override void Execute (EDActorBase Target)
	{
		Target.DealDamage(actor.StatDamage () * damageMod, ED_ACTOR_DEATH_SOURCES.Spell, null, damageType);
	}
}
