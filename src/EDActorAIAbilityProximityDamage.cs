/*
 * On every usable frame, deals the actor's full damage to each enemy within range, crediting the
 * actor, then starts the cooldown; Ready requires an enemy nearby.
 */
using UnityEngine;
using System.Collections.Generic;

/* Assassin, ClassAbility, Proximity - Damage close targets */
public class EDActorAIAbilityProximityDamage : EDActorAI 
{
	public float range = 1;
	public ED_DAMAGE_TYPE damageType;

	void Awake () 
	{
		Init ();
	}

	void Update () 
	{
		Progress ();
	}

	public override bool Progress ()
	{
		if (!base.Progress()) return false;

			List<EDActorBase> enemies = actor.GetEnemiesInRange(range);
		foreach (EDActorBase enemy in enemies)
		{
			enemy.DealDamage(actor.StatDamage (), ED_ACTOR_DEATH_SOURCES.Actor, actor, damageType);
		}
		EndAndSetCoolDown();
		return true;
	}

	public override bool Ready ()
	{
		return actor.EnemiesNearby (range, false);
	}
}
