/*
 * A channeled ability that consumes one rune effect once health falls under triggerAtHealth. Ice
 * stuns enemies within iceExplosionRange, blood adds bloodConsumeEffect to the actor, and
 * regeneration heals regenConsumeAmount.
 */
using UnityEngine;
using System.Collections.Generic;

// Rune Knight, Consume Rune

public class EDActorAIAbilityRuneKnightConsumeRune : EDActorAIChanneledAbility 
{	
	public EDEffectVisualConfig effectConsumeIce;
	public EDEffectVisualConfig effectConsumeBlood;

	/// <summary>
	/// Compared directly with StatHealthPercentage in Ready.
	/// </summary>
	public float triggerAtHealth = 0.25f;

	public float regenConsumeAmount = 0.5f;
	public float iceExplosionStunDuration = 2;
	public float iceExplosionRange = 3;
	
	public EDActorEffectPrefab bloodConsumeEffect;

	void Awake () 
	{
		Init ();
	}

	void Update () 
	{
		Progress ();
	}

	override public void Execute ()
	{
		EDActorEffect effect;
		// The else-if chain consumes only one rune per Execute, checking ice first, then blood,
		// then regeneration.
		if ((effect = actor.GetEffectByUID("rune-ice")) != null)
		{
			effect.Cancel();
			actor.ShowCustomEffectVisual(effectConsumeIce);

			List<EDActorBase> enemies = actor.GetEnemiesInRange(iceExplosionRange, false);
			foreach(EDActorBase enemy in enemies)
			{
				enemy.AddEffectStun(iceExplosionStunDuration);
			}
		}
		else if ((effect = actor.GetEffectByUID("rune-blood")) != null)
		{
			effect.Cancel();
			actor.ShowCustomEffectVisual(effectConsumeBlood);
			actor.AddEffect(bloodConsumeEffect.SpawnEffect(actor, actor));
		}
		else if ((effect = actor.GetEffectByUID("rune-regeneration")) != null)
		{
			effect.Cancel();
			actor.Heal(regenConsumeAmount, actor);
		}
	}

	public override bool Ready ()
	{
		if (!base.Ready()) return false;
		// Past phase 0 the health and rune checks are skipped, so a channel that has started can
		// finish.
		if (phase > 0) return true; // Continue
		return actor.StatHealthPercentage() < triggerAtHealth && (actor.HasEffectByUID("rune-ice") || actor.HasEffectByUID("rune-regeneration") || actor.HasEffectByUID("rune-blood"));
	}
}
