/*
 * Melee attack loop. It picks the closest valid enemy in melee range and faces it. Phase 1 plays a
 * timed attack animation and deals damage on calls past 65 percent of it; phase 2 waits
 * 1/attackSpeed and ends into cooldown. Another ability can take over phase 1 through PiggyBack
 * until its phase returns to 0. A target out of range gets a 1-second grace timer before being
 * dropped. Cleanup keeps phase and timer, and Resume restarts only early phases.
 */
using UnityEngine;

public class EDActorAICombatMelee : EDActorAI {
    public float attackSpeed = 1f;  //Additional cool down time after attack animation ended
    public float attackAnimationTime = 1f;

    private EDActorBase Target;

    /// <summary>
    /// Set through PiggyBack; while it is non-null it replaces the swing in phase 1, and it is
    /// cleared once its phase is back to 0.
    /// </summary>
    public EDActorAI PiggyBackAI;
    
    private void Awake()
    {
        Init();
    }

    private void Update()
    {
        Progress();
    }

    public void Init()
    {
        base.Init();

        // This is set after base.Init, so this value is the one that remains.
        interruptable = false;
    }

    public override bool Progress()
    {
        if (!base.Progress())
            return false;

        //Friendly target, ignore
        if(Target != null && Target.group == actor.group)
        {
            // A target now in the actor's own group is dropped, and this call returns false.
            Target = null;
            return false;
        }

        //Select new target
        if (Target == null || !Target.Targetable(actor) || !actor.IsSmartAttackTarget(Target, true))
        {
            // From the cool-down phase on, no new target is picked and the attack finishes out.
            if (!(phase >= 2))
            {
                // The selection call returns true with phase 0, so the new target is faced on the
                // next call.
                Target = actor.ClosestEnemy(actor.StatRange(ED_ATTACK_TYPES.Melee), x => actor.IsSmartAttackTarget(x, true), false);

                //Set melee target as offensive target
                actor.offensiveTarget = Target;

                //Restart animation
                phase = 0;
                return true;
            }
            
        }

        //Target Range Check
        if (Target != null && !actor.ActorInRange(Target, actor.StatRange(ED_ATTACK_TYPES.Melee)) && !(phase >= 2))
        {
            //Give target a chance to exit my attack range
            if (timer.Idle())
            {
                timer.Set(1.0f);
            }else if(timer.Ended())
            {
                Target = null;

                //Restart animation
                phase = 0;

                //reset cool down
                timer.Reset();
            }

        }else
        {

            if (phase == 0)
            {
                //turn & stay idle during prepare
                actor.Flip((Target.X() < actor.X()) ? ED_DIRECTION.Left : ED_DIRECTION.Right);
                actor.SetVisual(ED_UNIT_ANIMATIONS.Idle);

                phase++;
            }
            else if (phase == 1)
            {

                if (PiggyBackAI == null)
                {
                    if (timer.Idle())
                    {
                        //start attack animation
                        actor.Flip((Target.X() < actor.X()) ? ED_DIRECTION.Left : ED_DIRECTION.Right);
                        actor.SetVisual(ED_UNIT_ANIMATIONS.Attack);
                        timer.Set(attackAnimationTime);
                    }
                    else if (timer.Ended())
                    {
                        //animation ended, start cool-down timer
                        timer.Reset();
                        phase++;
                    }
                    else if (timer.Past(attackAnimationTime * 0.65f))
                    {
                        //Deal damage in middle of swing
                        Target.DealDamage(actor.StatDamage(), ED_ACTOR_DEATH_SOURCES.Actor, actor, ED_DAMAGE_TYPE.Melee);
                    }
                }
                else
                {
                    PiggyBackAI.Progress();

                    //Piggy Back has finished
                    if (PiggyBackAI.phase == 0)
                    {
                        PiggyBackAI = null;
                        phase++;
                    }
                }
            }
            else if (phase == 2)
            {
                if (timer.Idle())
                {
                    actor.SetVisual(ED_UNIT_ANIMATIONS.Idle);
                    // Example: attackSpeed 2 waits 0.5 seconds, and attackSpeed 0.5 waits 2.
                    timer.Set(1.0f / attackSpeed);
                }
                else if (timer.Ended())
                {
                    timer.Reset();
                    EndAndSetCoolDown();
                }
            }
        }

        return true;
    }

    public bool PiggyBack(EDActorAI ai)
    {
        // Only one piggy-back is held at a time; a second request returns false and is not queued.
        if(PiggyBackAI == null)
        {
            PiggyBackAI = ai;
            return true;
        }

        return false;
    }

    public override void Cleanup()
    {
        //Do NOT end animation, keep state
    }

    public override void Resume()
    {
        if (phase < 2)
        {
            //Give charge up animation a chance to finish, it won't bring up a bug for this type stat/behavior combinations
            if (phase == 1 && !timer.Idle())
                return;

            phase = 0;
            timer.Reset();
            actor.SetVisual(ED_UNIT_ANIMATIONS.Idle);
        }
    }

    public override bool Ready()
    {
        // Melee is refused while the actor extends past the manager's left or right bound.
        if (actor.Left() < actor.manager.left || actor.Right() > actor.manager.right)
            return false;

        return actor.EnemiesNearby(actor.StatRange(ED_ATTACK_TYPES.Melee), x => actor.IsSmartAttackTarget(x, true), false) && actor.IsAggresive();
    }
}
