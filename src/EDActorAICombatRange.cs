/*
 * Ranged attack loop shaped like the melee one. It picks the closest enemy in range and faces it.
 * In phase 1 it starts the attack animation and fires one projectile carrying damage, piercing,
 * strike-through and optional procs. After the animation it waits 2/attackSpeed and ends into
 * cooldown. HasShot marks the point after which the current target is kept even if it becomes
 * invalid. Ready requires the actor inside dungeon bounds, aggression, and an enemy passing
 * RangeCheck.
 */
using UnityEngine;

public class EDActorAICombatRange : EDActorAI {
    public ED_DAMAGE_TYPE damageType = ED_DAMAGE_TYPE.Ranged;
    public float attackMod = 1.0f;
    public float attackSpeed = 1f;
    public float attackAnimationTime = 1f;

    public bool shakeOnFire = false;
    public bool projectilePiercing = false;
    public Vector2 projectileOffset;
    public float projectileSpeed = 1f;
    public float projectileDelay = .2f;
    public int projectileStrikeThrough = 1;
    public float projectileStrikeThroughMod = 1;

    public GameObject projectile;
    private EDActorBase Target;
    
    //Procs that are added to projectile
    public EDActorEffectProcConfig[] procs;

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
    }

    public bool HasShot()
    {
        // This is true from the moment the shot timer starts in phase 1 until it ends, and on
        // every phase 2 call. Phase 0, or phase 1 with an idle or ended timer, returns false.
        return phase > 1 || (phase == 1 && !timer.Idle() && !timer.Ended());
    }

    public override bool Progress()
    {
        if (!base.Progress())
            return false;

        //Friendly target, ignore
        if (Target != null && Target.group == actor.group)
        {
            Target = null;
            return false;
        }

        //Select new target
        if (Target == null || !Target.Targetable(actor))
        {
            // Once the shot is fired, no retarget happens, so the animation and cooldown still run
            // to the end.
            if (!(HasShot()))
            {
                //Pick new target
                Target = actor.ClosestEnemy(actor.StatRange(ED_ATTACK_TYPES.Range), false);

                //Set target as offensive target
                actor.offensiveTarget = Target;

                //Restart animation
                phase = 0;
                return true;
            }

        }

        //Target Range Check
        if (Target != null && !actor.ActorInRange(Target, actor.StatRange(ED_ATTACK_TYPES.Range)) && !(HasShot()))
        {
            //Give target a chance to exit my attack range
            if (timer.Idle())
            {
                timer.Set(1.0f);
            }
            else if (timer.Ended())
            {
                Target = null;

                //Restart animation
                phase = 0;

                //reset cool down
                timer.Reset();
            }

        }
        else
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
                if (timer.Idle())
                {
                    //start attack animation
                    actor.SetVisual(ED_UNIT_ANIMATIONS.Attack);
                    // Setting the timer in the same call that fires keeps the idle branch, and so
                    // the shot, from running twice in one phase 1.
                    timer.Set(attackAnimationTime);

                    actor.Flip(actor.GetActorDirectionX(Target));

                    EDProjectileBase p = (Instantiate(projectile) as GameObject).GetComponent<EDProjectileBase>();
                    float x = ((actor.GetActorDirectionX(Target) == ED_DIRECTION.Left) ? actor.Left() : actor.Right()) + projectileOffset.x;
                    p.shakeSourceActor = shakeOnFire;
                    p.piercing = projectilePiercing;
                    p.strikeThroughMod = projectileStrikeThroughMod;

                    // The handler is attached only when procs exist. On each connection it runs
                    // every proc's ValidateAndApply with the hit actor and its source.
                    if(procs.Length > 0)
                    {
                        p.onConnect += (Sender, e) =>
                        {
                            foreach(EDActorEffectProcConfig prc in procs)
                            {
                                prc.ValidateAndApply(e.Actor, e.SourceActor);
                            }
                        };
                    }

                    // Damage is StatDamage times attackMod; for example, 20 and 1.5 give 30.
                    p.Set(new Vector2(x, actor.Height() / 2f + projectileOffset.y), actor.GetActorDirectionX(Target), projectileSpeed, actor.CurrentFloor(), actor.group, actor.StatDamage() * attackMod, ED_ACTOR_DEATH_SOURCES.Actor, actor, projectileStrikeThrough, projectileDelay);
                    p.damageType = damageType;
                }
                else if (timer.Ended())
                {

                    //animation ended, start cool-down timer
                    timer.Reset();
                    phase++;
                }
            }
            else if (phase == 2)
            {
                if (timer.Idle())
                {
                    actor.SetVisual(ED_UNIT_ANIMATIONS.Idle);
                    // Example: attackSpeed 1 waits 2 seconds after the animation, twice melee's
                    // 1/attackSpeed.
                    timer.Set(2.0f / attackSpeed);
                }
                else if (timer.Ended())
                {
                    EndAndSetCoolDown();
                }
            }
        }

        return true;
    }


    public bool RangeCheck(EDActorBase other)
    {
        //SPECIAL CASE: People will run off the screen to detonate, keep gunners shooting
        if (this.actor.type == ED_UNIT_TYPES.Hero && other.IsMobile())
        {
            // A hero facing a mobile enemy counts it in range only while a friend is within 9
            // units, whatever the enemy's distance.
            return this.actor.FriendsNearby(9.0f, false);
        }

        //Stationary stuff is always in range / stationary stuff will have a VERY large range
        return !other.IsMobile() || other.GetActorDistanceX(actor) <= actor.StatRange(ED_ATTACK_TYPES.Range) / 2;
    }

    public override void Cleanup()
    {
        // From phase 1 on, cleanup ends the attack into cooldown; an attack still in phase 0 keeps
        // its state.
        if (phase >= 1)
            EndAndSetCoolDown();
        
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
        //make sure we are within the dungeon bounds
        if (!actor.IsWithinDungeonBounds())
            return false;


        return actor.EnemiesNearby(actor.StatRange(ED_ATTACK_TYPES.Range), RangeCheck, false) && actor.IsAggresive();
    }
}
