/*
 * Channeled effect ability that first applies its configured effects through the base Execute. It
 * then deals damageMod times the actor's damage stat to the single target or to each target.
 */
using UnityEngine;

public class EDActorAIChanneledAEDamage : EDActorAIChanneledEffectAbility {
    public float damageMod = 1f;
    public ED_DAMAGE_TYPE damageType = ED_DAMAGE_TYPE.Magic;

    public override void Execute()
    {
        base.Execute();

        //AE
        if(IsSingleTarget())
        {
            EDActorBase target = GetTarget();
            // Example: StatDamage 30 and damageMod 1.5 deal 45 of damageType.
            target.DealDamage(this.actor.StatDamage() * damageMod, ED_ACTOR_DEATH_SOURCES.Actor, this.actor, damageType);
        }else
        {
            foreach(EDActorBase t in GetTargets())
            {
                t.DealDamage(this.actor.StatDamage() * damageMod, ED_ACTOR_DEATH_SOURCES.Actor, this.actor, damageType);
            }
        }
    }
}
