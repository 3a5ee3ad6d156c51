/*
 * Moves toward a target chosen by targetType until it is within minDistance, then idles and enters
 * cooldown. Each call to Ready picks Target again: the closest enemy or friend within range, the
 * owner, the owner's offensive target while the owner is in combat, or this actor's own offensive
 * target. Progress drops the target when it dies or leaves the actor's floor.
 */
using UnityEngine;

public class EDActorAIMoveTowardsActor : EDActorAI
{


	public ED_ACTOR_TARGETS targetType;
	private EDActorBase Target;

	public ED_UNIT_ANIMATIONS walkAnim = ED_UNIT_ANIMATIONS.Walk;
	public float speed = 1.0f;
	public float minDistance = 1.5f;
	public float range = 8;




	// Constructor
	void Awake () { Init(); }
	void Update () { Progress(); }




	// Interface
	public override bool Progress()
	{
		if(base.Progress() == false)
			return false;
		if(Target == null)
			return false;
		if(Target.dead || Target.CurrentFloor() != actor.CurrentFloor())
		{
			Target = null;
			return false;
		}
		// Phase 0 only advances, so walking starts on the next frame.
		if(phase == 0)
		{ //Prep for attack
			phase++;
		}
		else if(phase == 1)
		{ // Run until in melee range
			if(actor.ActorInRange(Target, minDistance) == false)
			{
				actor.SetVisual(walkAnim);
				actor.MoveTowardsActor(Target, speed);
			}
			else
			{
				actor.SetVisual(ED_UNIT_ANIMATIONS.Idle);

				EndAndSetCoolDown();

			}
		}
		return true;
	}
	
	public override bool Ready()
	{
		if(targetType == ED_ACTOR_TARGETS.Enemy)
		{
			Target = actor.ClosestEnemy(range);
			// Ready fails if any enemy is already within minDistance. With the defaults of 8 and
			// 1.5, an enemy 5 away qualifies only when nothing is closer than 1.5.
			return Target != null && actor.ClosestEnemy(minDistance) == null;
		}
		else if(targetType == ED_ACTOR_TARGETS.Friend)
		{
			Target = actor.ClosestFriend(range);
			return Target != null && actor.ClosestFriend(minDistance) == null;
		}
		else if(targetType == ED_ACTOR_TARGETS.Owner)
		{
			Target = actor.OwnedBy;
			// For the owner and owner-target cases the check is turned around: the target must be
			// on the same floor and not yet within minDistance of this actor.
			return Target != null && Target.ActorSameFloor(actor) && Target.ActorInRange(actor, minDistance) == false;
		}
		else if(targetType == ED_ACTOR_TARGETS.OwnerTarget)
		{
			if(actor.OwnedBy != null && actor.OwnedBy.IsInCombat())
			{
				Target = actor.OwnedBy.offensiveTarget;
				return Target != null && Target.ActorSameFloor(actor) && Target.ActorInRange(actor, minDistance) == false;
			}
		}
		else if(targetType == ED_ACTOR_TARGETS.OffensiveTarget)
		{
			if(actor.offensiveTarget != null)
			{
				Target = actor.offensiveTarget;
				return Target.ActorInRange(actor, minDistance) == false && Target.ActorSameFloor(actor);
			}
		}
		return false;
	}
}
