/*
 * An AI step that is ready only when it finds targets. Ready fills a private list through
 * AcquireTargets, taking the closest actor in range for a single target or all in range otherwise.
 * ValidateTarget later prunes that list, and GetTarget or GetTargets read it. Each acquisition
 * clears the list first, so the targets always come from the latest call.
 */
using UnityEngine;
using System.Collections.Generic;

public class EDActorAITargetedAbility : EDActorAI
{
	/// <summary>
	/// Only Self, Enemies and Friends find anything; with EventTarget AcquireTargets leaves the
	/// list empty and Ready returns false.
	/// </summary>
	public ED_EFFECT_TARGETS targetType = ED_EFFECT_TARGETS.Enemies;
	public float range = 3f;
	public bool singleTarget = true;

	/// <summary>
	/// GetTargets hands out this same list, so a caller's reference sees later clears and prunes.
	/// </summary>
	private List<EDActorBase> Targets = new List<EDActorBase>();

	public override bool Ready ()
	{
		// Readiness uses no extra condition: any enemy or friend in range counts.
		return AcquireTargets(null);
	}

	/* AcquireTargets - stores the closest target (single) or all targets in range that pass the condition */
	public bool AcquireTargets (EDActorConditionDelegate condition)
	{
		Targets.Clear();
		if (targetType == ED_EFFECT_TARGETS.Self)
		{
			// Self is added only if it passes the condition, with no range check.
			if (condition == null || condition(actor)) Targets.Add(actor);
		}
		else if (targetType == ED_EFFECT_TARGETS.Enemies || targetType == ED_EFFECT_TARGETS.Friends)
		{
			bool enemies = (targetType == ED_EFFECT_TARGETS.Enemies);
			if (singleTarget)
			{
				EDActorBase t;
				// The condition-free overloads are called when no condition is given, so a null
				// delegate is never passed on.
				if (condition == null) t = enemies ? actor.ClosestEnemy(range) : actor.ClosestFriend(range);
				else t = enemies ? actor.ClosestEnemy(range, condition) : actor.ClosestFriend(range, condition);
				if (t != null) Targets.Add(t);
			}
			else
			{
				List<EDActorBase> found;
				if (condition == null) found = enemies ? actor.GetEnemiesInRange(range) : actor.GetFriendsInRange(range);
				else found = enemies ? actor.GetEnemiesInRange(range, condition) : actor.GetFriendsInRange(range, condition);
				// A null result from the range query leaves the list empty rather than failing.
				if (found != null) Targets.AddRange(found);
			}
		}
		return Targets.Count > 0;
	}

	/* ValidateTarget - drops targets that died, left the floor or range; false when none is left */
	public bool ValidateTarget ()
	{
		// Self targets are not pruned: they stay valid while the actor lives and was acquired.
		if (targetType == ED_EFFECT_TARGETS.Self) return !actor.dead && Targets.Count > 0;
		// Keeps only targets that still exist, are targetable by this actor and are still within
		// range; with one target of two leaving range, one remains and the call returns true.
		Targets.RemoveAll(t => t == null || !t.Targetable(actor) || !actor.ActorInRange(t, range));
		return Targets.Count > 0;
	}

	public EDActorBase GetTarget ()
	{
		// Null when nothing was acquired or everything was pruned.
		return Targets.Count > 0 ? Targets[0] : null;
	}

	public List<EDActorBase> GetTargets ()
	{
		return Targets;
	}

	public bool IsSingleTarget ()
	{
		return singleTarget;
	}
}
