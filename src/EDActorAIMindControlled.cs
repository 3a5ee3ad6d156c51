/*
 * Walks a mind-controlled actor toward the closest enemy, choosing a new one when the old enemy is
 * gone or dead.
 */
using UnityEngine;

public class EDActorAIMindControlled : EDActorAI
{

	private EDActorBase Enemy;




	// Constructor
	void Update () { Progress(); }




	// Interface
	public override bool Progress()
	{
		if(base.Progress() == false)
			return false;
		if(Enemy == null || Enemy.dead == true)
			Enemy = actor.ClosestEnemy(actor.manager.width);
		// Progress reports false when no enemy is found or one is already inside attack range,
		// which matches the range check in Ready.
		if(Enemy == null || actor.GetActorDistanceX(Enemy) < actor.StatRange(actor.AttackType()))
			return false;

		if(phase == 0)
		{ // Prep
			actor.SetVisual(ED_UNIT_ANIMATIONS.Walk);
			actor.Flip(actor.GetActorDirectionX(Enemy));
			phase++;
		}
		else if(phase == 1)
		{ // Move until in range
			if(actor.MoveTowardsActor(Enemy, 1.0f))
			{
				// Going back to phase 0 re-faces the enemy on the next frame.
				phase = 0;
				return true;
			}
		}
		return true;
	}
	
	public override bool Ready()
	{
		return (actor.IsMindControlled() && actor.EnemiesExist() && !actor.EnemiesNearby(actor.StatRange(actor.AttackType())));
	}
	
	public override void Resume()
	{
		phase = 0;
	}
}
