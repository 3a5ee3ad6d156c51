/*
 * Closes in on the ranged aggressor when it is targetable, not yet within 1.0, and no enemy is
 * within 1.0. Progress walks toward it and clears Target once it dies or comes within 1.0, and
 * from then on Progress reports false.
 */
using UnityEngine;

public class EDActorAIMoveTowardsAggressor : EDActorAI
{
	
	private EDActorBase Target;
	
	// Constructor
	void Awake () { Init(); }
	void Update () { Progress(); }
	
	
	public override void Resume()
	{
		phase = 0;
	}
	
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
		// Reaching melee range is handled here, before any phase logic, so the behaviour stops
		// without going through phase 1.
		if(actor.ActorInRange(Target, 1.0f) == true)
		{
			Target = null;
			return false;
		}
		if(phase == 0)
		{ //Prep for attack
			if(actor.GetActorDistanceX(Target) > 1.02)
			{
				actor.SetVisual(ED_UNIT_ANIMATIONS.Walk);
			}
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
		Target = actor.rangedAggressor;
		if(Target != null && Target.Targetable(actor, false) && 
		   actor.ActorInRange(Target, 1.0f) == false &&
		   actor.ClosestEnemy(1.0f) == null)
			return true;
		return false;
	}
}
