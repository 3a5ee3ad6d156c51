/*
 * Reflects a projectile when it hits after the cooldown. The hit is marked reflected, the
 * projectile is handed to the actor's group and it is turned away from the actor. Ready returns
 * false, so use comes only through the onProjectileHit hook registered in Init.
 */
using UnityEngine;

public class EDActorAIAbilitySpellReflect : EDActorAI {
	
    void Awake()
    {
        Init();
    }
	
    void Update()
    {
        Progress();
    }

    public void Init()
    {
        base.Init();
        actor.onProjectileHit += Hook_TrackProjectileHits;
    }

    public void Hook_TrackProjectileHits(object Sender, EDActorProjectileHitEvent e)
    {
        //Mark a projectile as reflected
        if(CanBeUsed())
        {
            ActionTextAnnounce();
            DisplayExternalVisual();
            EndAndSetCoolDown();
            Activate();

            e.reflected = true;

            //Revert projectile to attack the other side with the same damage
            e.Projectile.actorGroup = actor.group;
            // A projectile left of the actor's left edge is sent left; any other is sent right.
            // Only group and direction change, and damage is left as it was.
            if(e.Projectile.Left() < actor.Left())
            {
                e.Projectile.direction = ED_DIRECTION.Left;
                e.Projectile.Flip(ED_DIRECTION.Left);
            }else
            {
                e.Projectile.direction = ED_DIRECTION.Right;
                e.Projectile.Flip(ED_DIRECTION.Right);
            }
        }
    }

    public override bool Ready()
    {
        //No Cast Time (Use Progress)
        return false;
    }
}
