/*
 * Channeled heal that restores healAmount to its target. It is ready only while the target's
 * StatHealthPercentage is below treshold and the base readiness holds.
 */
using UnityEngine;

public class EDActorAIChanneledHeal : EDActorAIChanneledAbility {
    public EDProjectileConfig projectile;
    public float healAmount = .1f;
    public float treshold = 1f;

    public override void Execute()
    {
        EDActorBase target = GetTarget();
        actor.Flip(actor.GetActorDirectionX(target));

        target.Heal(healAmount, actor);
    }

    public override bool Ready()
    {
        if (!base.Ready())
            return false;

        return GetTarget().StatHealthPercentage() < treshold;
    }
}
