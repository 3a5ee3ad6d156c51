/*
 * Makes a burning actor run in panic. It picks a random side, runs panicRange away from its start
 * point, pauses, runs back to the start, pauses again and repeats for as long as Ready holds,
 * which means on fire and alive. The external fire visual is shown on first entry, resumed on
 * Resume and ended by Cleanup, which the death hook in Init also calls. Progress does not call
 * base.Progress.
 */
using UnityEngine;

public class EDActorAIOnFire : EDActorAI
{

	public float panicRange = 1f;
	public float speedMod = 1.5f;




	//Member Variables
	private int walkDirection;
	private float destination;
	private float startingPoint;




	// Constructor
	void Update () { Progress(); }
	void Awake () { Init(); }




	// Interface
	public void Init()
	{
		base.Init();
		actor.beforeDeath += delegate (object Sender, EDActorDeathEvent e) 
		{
			Cleanup();
		};
	}
	
	public override bool Progress()
	{
		if(phase == 0)
		{
			DisplayExternalVisual();
			ActionTextAnnounce();
			actor.SetVisual(ED_UNIT_ANIMATIONS.Panic);
			phase ++;
		}
		else if(phase == 1)
		{ // Calculate walk position
			startingPoint = actor.X();
			// Random.Range with int bounds excludes the upper bound, so walkDirection is 1 (left)
			// or 2 (right).
			walkDirection = Random.Range(1, 3);
			actor.Flip((walkDirection == 1) ? ED_DIRECTION.Left : ED_DIRECTION.Right);
			phase++;
		}
		else if(phase == 2)
		{ // Move until destination
			if(walkDirection == 1)
			{
				// The step per frame is panicRange × deltaTime × movementSpeed × speedMod. For
				// example, 1 × 0.02 × 2 × 1.5 = 0.06 units to the left.
				actor.MoveRelative(
					-panicRange * Time.deltaTime * actor.movementSpeed * speedMod,
					0, 0);
				if(actor.X() <= startingPoint - panicRange)
				{ phase ++; }
			}
			else
			{
				actor.MoveRelative(
					panicRange * Time.deltaTime * actor.movementSpeed * speedMod,
					0, 0);
				if(actor.X() >= startingPoint + panicRange)
				{ phase ++; }
			}
		}
		else if(phase == 3)
		{
			// The idle pause lasts 1 second on the far side and 0.5 seconds after returning, as
			// set in phase 5.
			if(timer.Idle())
			{
				actor.SetVisual(ED_UNIT_ANIMATIONS.Idle);
				timer.Set(1.0f);
			}
			else if(timer.Ended())
			{
				timer.Reset();
				actor.SetVisual(ED_UNIT_ANIMATIONS.Panic);
				actor.Flip(walkDirection);
				phase = 4;
			}
		}
		else if(phase == 4)
		{ // Move until destination
			// Phase 4 moves opposite to phase 2's direction, stopping once X passes startingPoint.
			if(walkDirection == 1)
			{
				actor.MoveRelative(
					panicRange * Time.deltaTime * actor.movementSpeed * speedMod,
					0, 0);
				if(actor.X() >= startingPoint)
				{ phase ++; }
			}
			else
			{
				actor.MoveRelative(
					-panicRange * Time.deltaTime * actor.movementSpeed * speedMod,
					0, 0);
				if(actor.X() <= startingPoint)
				{ phase ++; }
			}
		}
		else if(phase == 5)
		{
			if(timer.Idle())
			{
				actor.SetVisual(ED_UNIT_ANIMATIONS.Idle);
				timer.Set(0.5f);
			}
			else if(timer.Ended())
			{
				timer.Reset();
				actor.SetVisual(ED_UNIT_ANIMATIONS.Panic);
				actor.Flip(walkDirection);
				// Going back to phase 1 rolls a new side and a new start point for the next run.
				phase = 1;
			}
		}
		return true;
	}
	
	
	public override void Cleanup()
	{
		if(actor.IsOnFire() == false || actor.dead)
		{
			EndExternalVisual();
		}
	}
	
	public override bool Ready()
	{ return actor.IsOnFire() && !actor.dead; }
	
	public override void Resume()
	{
		phase = 0;
		ResumeExternalVisual();
	}
}
