/*
 * A shield bash in two phases. Phase 0 starts the animation. Phase 1 announces and sets the timer
 * to 1; when it ends, the target takes the actor's damage and a stun of 5, the actor returns to
 * idle and the cooldown starts. Ready needs a targetable target in melee range, and Resume
 * restarts from phase 0.
 */
using UnityEngine;
 
 /* Felid, ClassAbility, Warrior, Shield Bash, it stuns my oppression! */
public class EDActorAIAbilityShieldBash : EDActorAI 
{
	private EDActorAICombatMelee combat;

	void Awake () 
	{
		Init ();
	}
	
	void Update () 
	{
		Progress ();
	}

	public override void Resume()
	{
		phase=0;
	}

	public new void Init()
	{
		base.Init();
		combat = GetComponent <EDActorAICombatMelee>();
	}

	public override bool Ready ()
	{
		return actor.offensiveTarget != null && actor.offensiveTarget.Targetable(actor) && actor.ActorInRange(actor.offensiveTarget, actor.StatRange (ED_ATTACK_TYPES.Melee));
	}
	
	public override bool Progress ()
	{
		if (!base.Progress()) return false;
		if (phase == 0) 
		{
			actor.SetVisual (ED_UNIT_ANIMATIONS.ShieldBash);
			phase++;
		} else if (phase == 1)
		{
			if (timer.Idle()) 
			{
				ActionTextAnnounce ();
				timer.Set (1);
			} else if (timer.Ended())
			{
				// If the target is lost during the wind-up, the hit is skipped but the cooldown
				// still starts.
				if (actor.offensiveTarget != null)
				{
					actor.offensiveTarget.DealDamage(actor.StatDamage(), ED_ACTOR_DEATH_SOURCES.Actor, actor, ED_DAMAGE_TYPE.Melee);
					actor.offensiveTarget.AddEffectStun(5f);
				}
				actor.SetVisual (ED_UNIT_ANIMATIONS.Idle);
				EndAndSetCoolDown();
			}
		}
		return true;
	}
}
