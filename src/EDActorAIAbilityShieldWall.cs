/*
 * Raises a shield when a projectile hits after the cooldown, then knocks away non-piercing
 * projectiles while the shield is active. Ready returns false, so activation happens only inside
 * the onProjectileHit hook registered in Init.
 */
using UnityEngine;

public class EDActorAIAbilityShieldWall : EDActorAI {
	
    void Awake()
    {
        Init();
    }

	void Update () {
        Progress();
	}

    public void Init()
    {
        base.Init();
        actor.onProjectileHit += Hook_TrackProjectileHits;
    }

    public void Hook_TrackProjectileHits(object Sender, EDActorProjectileHitEvent e)
    {
        //Absorb any projectile hitting actor and knock it away
        if (CanBeUsed())
        {
            ActionTextAnnounce();
            DisplayExternalVisual();
            EndAndSetCoolDown();
            Activate();
        }
        else if (effectActive)
        {
            if (e.Projectile.piercing)
                return;

            e.canceled = true;
            // The push is always toward positive X, whichever side the projectile came from.
            e.Projectile.GetComponent<Rigidbody2D>().AddForce(new Vector2(1f, 0.5f) * 100f);
            e.Projectile.GetComponent<Rigidbody2D>().AddTorque(100f);
        }
    }

    public override bool Ready()
    {
        return false;
    }
}
