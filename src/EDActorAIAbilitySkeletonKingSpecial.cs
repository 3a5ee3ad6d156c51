using UnityEngine;

public class EDActorAIAbilitySkeletonKingSpecial : EDActorAIChanneledAbility {
    public GameObject lightningTemplate;
    public float damageMod = 0.5f;
    public float stunDuration = 5f;
	
    public override void Execute()
    {
        //iterate all enemy
        //spawn lightning strike connection
        //connection inflic damage / add stun effect

        foreach(EDActorBase actor in actor.GetEnemiesInRange(actor.manager.width, false))
        {
            actor.ShowLightningStrikeVisual(lightningTemplate, null, ED_DIRECTION.Up);
            actor.DealDamage(this.actor.StatDamage() * damageMod, ED_ACTOR_DEATH_SOURCES.Actor, this.actor, ED_DAMAGE_TYPE.Magic);

            actor.AddEffectStun(stunDuration);
        }
    }
}
