/*
 * A trap's AI: it waits for an actor inside triggerRange, fires, and then cools down. Ready picks
 * the closest enemy, or friend for a support structure, skipping heroes that avoided it. Progress
 * turns a pick into an activation by way of the hero trap memory, then calls ProgressTrap each
 * step until it reports done. Subclasses can override ProgressTrap to change what an activated
 * trap does.
 */
using UnityEngine;
using System.Collections.Generic;

public class EDActorAITrap : EDActorAI
{
	public float triggerRange = 0.5f;

	[HideInInspector]
	public EDActorBase triggerActor;
	[HideInInspector]
	public bool trapActivated = false;

	// heroes that remembered the trap, ignored until they leave it
	private List<EDActorBase> avoided = new List<EDActorBase>();

	public override bool Ready ()
	{
		// Once triggered the trap stays ready until its activation ends, so it is not re-targeted
		// mid-run.
		if (phase > 0) return true;
		// The actor is used as an EDActorTrap without a check, so this AI belongs on a trap actor.
		EDActorTrap trap = actor as EDActorTrap;
		avoided.RemoveAll(a => a == null || !actor.ActorInRange(a, triggerRange));
		EDActorConditionDelegate notAvoided = delegate(EDActorBase a) { return !avoided.Contains(a); };
		triggerActor = trap.isSupportStructure ? actor.ClosestFriend(triggerRange, notAvoided) : actor.ClosestEnemy(triggerRange, notAvoided);
		return triggerActor != null;
	}

	public override bool Progress ()
	{
		if (!base.Progress()) return false;
		EDActorTrap trap = actor as EDActorTrap;
		// Phase 0 is the moment of triggering; each later call skips straight to ProgressTrap.
		if (phase == 0)
		{
			if (triggerActor == null) return false;
			EDActorHero hero = triggerActor as EDActorHero;
			if (hero != null)
			{
				EDHeroTrapMemoryManager memory = Game.GetHeroTrapMemoryManager();
				// A hero that remembers this trap avoids it: it is recorded, told through
				// OnTrapAvoid, and the trap does not fire.
				if (memory.MemoryCheck(hero, trap))
				{
					avoided.Add(hero);
					hero.OnTrapAvoid(new EDActorEvent(hero, actor));
					triggerActor = null;
					return false;
				}
				// A hero that falls for the trap has its memory of it raised, making a later avoid
				// possible.
				memory.IncreaseMemory(hero, trap);
			}
			trapActivated = true;
			trap.SetVisual(ED_UNIT_TRAP_ANIMATION.Triggered);
			phase = 1;
		}
		if (ProgressTrap())
		{
			trapActivated = false;
			trap.SetVisual(ED_UNIT_TRAP_ANIMATION.Idle);
			// Activation ends by resetting the trap's look and starting its cooldown.
			EndAndSetCoolDown();
		}
		return true;
	}

	/* ProgressTrap - the trap's work while activated; true when done. By default the trap stays activated for duration */
	public virtual bool ProgressTrap ()
	{
		// The first call arms the timer and returns false, so even a zero duration takes at least
		// two calls.
		if (timer.Idle())
		{
			timer.Set(duration);
		}
		else if (timer.Ended())
		{
			timer.Reset();
			return true;
		}
		return false;
	}
}
