/*
 * Makes an actor idle around its home point: wait 3 seconds, step idleRange to a random side, wait
 * again, walk back to home and end with a cooldown. Resume jumps straight to the walk home when
 * the actor has drifted more than 0.1 from home.
 */
using System;
using UnityEngine;

public class EDActorAIIdle : EDActorAI
{
	public float idleRange = 0.5f;
	/// <summary>
	/// 1 means the outward step goes left and the return goes right; 2 means the reverse.
	/// </summary>
	private int walkDirection;
	
	void Start()
	{
		Init ();
	}
	public void Init()
	{
		base.Init();
	}
	
	void Update()
	{
		Progress();
	}
	
	public override void Resume ()
	{
		timer.Reset();
		if(Mathf.Abs(actor.X()-actor.Home.X()) > 0.1f)
		{
			phase = 4;
			actor.SetVisual (ED_UNIT_ANIMATIONS.Walk);
			// Being left of home sets 1, which phase 4 reads as walking right.
			walkDirection = (actor.X() < actor.Home.X() ? 1 : 2);
			actor.Flip (actor.Home.X() > actor.X() ? ED_DIRECTION.Right : ED_DIRECTION.Left);
		}
		else
		{
			phase = 0;
		}
	}
	
	public override bool Ready ()
	{
		return actor.Home != null;
	}
	
	public override bool Progress ()
	{
		if(!base.Progress())
			return false;
		if(actor.Home == null)
		{
			actor.SetVisual (ED_UNIT_ANIMATIONS.Idle);
			return true;
		}
		if(phase == 0)
		{
			if(timer.Idle()) {
				actor.SetVisual (ED_UNIT_ANIMATIONS.Idle);
				timer.Set (3.0f);
			} else if(timer.Ended()) {
				timer.Reset();
				actor.SetVisual (ED_UNIT_ANIMATIONS.Walk);
				phase ++;
			}
		}
		else if(phase == 1)
		{
			// Integer Range excludes 3, so this yields 1 or 2.
			walkDirection = UnityEngine.Random.Range(1,3);
			actor.Flip(walkDirection == 1 ? ED_DIRECTION.Left : ED_DIRECTION.Right);
			phase ++;
		}
		else if(phase == 2)
		{
			if(walkDirection == 1) {
				// The step scales with frame time and speed: idleRange 0.5 and speed 2 at 60 fps
				// move about 0.017 per frame, so the edge is reached in about 30 frames.
				actor.MoveRelative(-idleRange * Time.deltaTime * actor.movementSpeed, 0f, 0f);
				if(actor.X () <= actor.Home.X()-idleRange) {
					phase ++;
					return true;
				}
			} else {
				actor.MoveRelative(idleRange * Time.deltaTime * actor.movementSpeed, 0f, 0f);
				if(actor.X () >= actor.Home.X()+idleRange) {
					phase ++;
					return true;
				}
			}
		}
		else if(phase == 3)
		{
			if(timer.Idle()) {
				actor.SetVisual (ED_UNIT_ANIMATIONS.Idle);
				timer.Set (3.0f);
			} else if(timer.Ended()) {
				timer.Reset();
				actor.SetVisual (ED_UNIT_ANIMATIONS.Walk);
				actor.Flip (walkDirection);
				phase ++;
			}
		}
		else if(phase == 4)
		{
			// Each branch walks back toward home and ends once home's X is reached or passed.
			if(walkDirection == 1) {
				actor.MoveRelative(idleRange * Time.deltaTime * actor.movementSpeed, 0f, 0f);
				if(actor.X () >= actor.Home.X()) {
					actor.SetVisual (ED_UNIT_ANIMATIONS.Idle);
					EndAndSetCoolDown();
				}
			} else {
				actor.MoveRelative(-idleRange * Time.deltaTime * actor.movementSpeed, 0f, 0f);
				if(actor.X () <= actor.Home.X()) {
					actor.SetVisual (ED_UNIT_ANIMATIONS.Idle);
					EndAndSetCoolDown();
				}
			}
		}
		return true;
	}
}
