using UnityEngine;

/// <summary>
/// Channeled ability that fires one projectile at the target. Speed, damage modifier, piercing,
/// strike-through, delay and shake settings come from its EDProjectileConfig.
/// </summary>
public class EDActorAIChanneledProjectile : EDActorAIChanneledAbility {
    public EDProjectileConfig projectile;

    public override void Execute()
    {
        EDActorBase target = GetTarget();
        actor.Flip(actor.GetActorDirectionX(target));

        EDProjectileBase p = (Instantiate(projectile.projectile) as GameObject).GetComponent<EDProjectileBase>();
        // The projectile spawns at the actor's edge facing the target, plus the x offset. Example:
        // facing left with Left() at 2 and offset.x -0.2 gives x 1.8.
        float x = ((actor.GetActorDirectionX(target) == ED_DIRECTION.Left) ? actor.Left() : actor.Right()) + projectile.offset.x;
        p.shakeSourceActor = projectile.shakeOnFire;
        p.piercing = projectile.piercing;
        p.Set(new Vector2(x, actor.Height() / 2f + projectile.offset.y), actor.GetActorDirectionX(target), projectile.speed, actor.CurrentFloor(), actor.group, actor.StatDamage() * projectile.damageMod, ED_ACTOR_DEATH_SOURCES.Actor, actor, projectile.strikeThrough, projectile.delay);
    }
}
