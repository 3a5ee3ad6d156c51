/*
 * A backstab in two phases. Phase 0 plays the attack animation and faces the target. Phase 1
 * checks the flank position, announces, sets the timer to 1 and, once it ends, deals damageMod
 * times the actor's damage as melee. A failed flank check ends early with the cooldown. A frame
 * without a targetable offensive target returns false and leaves the phase unchanged.
 */
using UnityEngine;
 
 /* Rogue, ClassAbility, Backstab, Damages the enemy actor when in a backstab position above attack power */
public class EDActorAIAbilityRogueBackstab : EDActorAI 
{
	private EDActorAICombatMelee combat;
	public float damageMod = 3.0f;
	private EDActorAIHeroRoguePosition flankPosition;

	void Awake () 
	{
		Init ();
	}
	
	void Update () 
	{
		Progress ();
	}

	new public void Init()
	{
		base.Init();
		combat = GetComponent <EDActorAICombatMelee>();
		flankPosition = GetComponent <EDActorAIHeroRoguePosition>();
	}

	public override bool Progress ()
	{
		if (!base.Progress()) return false;
		if (actor.offensiveTarget == null || !actor.offensiveTarget.Targetable(actor)) return false;
		if (phase == 0) 
		{
			actor.SetVisual (ED_UNIT_ANIMATIONS.Attack);
			actor.Flip (actor.offensiveTarget.X() < actor.X() ? ED_DIRECTION.Left : ED_DIRECTION.Right);
			phase++;
		} else if (phase == 1)
		{
			if (timer.Idle()) 
			{
				if (!flankPosition.Validate()) 
				{
					EndAndSetCoolDown ();
					return false;
				}
				ActionTextAnnounce ();
				timer.Set (1);
			} else if (timer.Ended())
			{
				if (actor.offensiveTarget != null)
				{
					actor.offensiveTarget.DealDamage(actor.StatDamage()*damageMod, ED_ACTOR_DEATH_SOURCES.Actor, actor, ED_DAMAGE_TYPE.Melee);
				}
				EndAndSetCoolDown();
			}
		}
		return true;
	}
	
	public override bool Ready ()
	{
		// Requires a targetable target within melee range and a valid flank position from the
		// sibling position component.
		return actor.offensiveTarget != null && actor.offensiveTarget.Targetable(actor) && actor.ActorInRange(actor.offensiveTarget, actor.StatRange (ED_ATTACK_TYPES.Melee)) && flankPosition.Validate();
	}
}
