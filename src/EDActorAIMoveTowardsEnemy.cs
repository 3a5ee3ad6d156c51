/*
 * Walks toward the closest enemy within 8 units while none is within 1. Ready sets the target, and
 * Progress moves at speed 1.0, going back to phase 0 on reaching melee range. Once the target dies
 * it is dropped.
 */
using UnityEngine;

public class EDActorAIMoveTowardsEnemy : EDActorAI
{
	
	private EDActorBase Target;
	
	// Constructor
	void Awake () { Init(); }
	void Update () { Progress(); }
	
	
	public override bool Progress()
	{
		if(base.Progress() == false)
			return false;
		if(Target == null)
			return false;
		if(Target.dead)
		{
			Target = null;
			return false;
		}
		if(phase == 0)
		{ //Prep for attack
			actor.SetVisual(ED_UNIT_ANIMATIONS.Walk);
			phase++;
		}
		else if(phase == 1)
		{ // Run until in melee range
			if(actor.ActorInRange(Target, 1.0f) == false)
			{
				actor.MoveTowardsActor(Target, 1.0f);
			}
			else
			{
				phase = 0;
			}
		}
		return true;
	}
	
	public override bool Ready()
	{
		Target = actor.ClosestEnemy(8);
		return Target != null && actor.ClosestEnemy(1) == null;
	}
}
