/*
 * Channeled ability whose Execute strikes every enemy within the floor width with lightning. Each
 * one takes magic damage scaled by damageMod and receives a stun.
 */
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

        foreach(EDActorBase enemy in actor.GetEnemiesInRange(actor.manager.width, false))
        {
            enemy.ShowLightningStrikeVisual(lightningTemplate, null, ED_DIRECTION.Up);
            // Example: with StatDamage 40 and damageMod 0.5, each enemy takes 20 magic damage and
            // a 5-second stun.
            enemy.DealDamage(actor.StatDamage() * damageMod, ED_ACTOR_DEATH_SOURCES.Actor, actor, ED_DAMAGE_TYPE.Magic);

            enemy.AddEffectStun(stunDuration);
        }
    }
}
