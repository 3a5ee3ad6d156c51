/*
 * Trap ability that runs once its sibling EDActorAITrap is activated and an enemy is within 1
 * unit. It deals the actor's damage as magic to every enemy in that range and may set each one on
 * fire for 3 seconds. Then it starts the cooldown.
 */
using UnityEngine;

public class EDActorAIAbilityTrapSearingCauldron : EDActorAI {
    private EDActorAITrap Trap;

    public int fireChance = 10;

    private void Awake()
    {
        Init();
    }

    void Update()
    {
        Progress();
    }

    public override bool Progress()
    {
        if (!base.Progress())
            return false;

        foreach(EDActorBase hero in actor.GetEnemiesInRange(1.0f, false))
        {
            hero.DealDamage(actor.StatDamage(), ED_ACTOR_DEATH_SOURCES.Actor, actor, ED_DAMAGE_TYPE.Magic);

            //Add fire effect
            if (Random.Range(0, 100) < fireChance)
                hero.AddEffectFire(3.0f);
        }

        EndAndSetCoolDown();
        return true;
    }

    public void Init()
    {
        base.Init();
        // Init must run before Ready is called, because Ready reads Trap directly.
        Trap = GetComponent<EDActorAITrap>();
    }

    public override bool Ready()
    {
        return (Trap.trapActivated && actor.EnemiesNearby(1.0f, false));
    }
}
