/*
 * Drives a feared actor. It panics, faces left and runs left, dropping to the previous floor at
 * each left edge, until it reaches the overworld at region 0 or below, where it idles.
 */
using System;

public class EDActorAIFeared : EDActorAI
{

	void Update()
	{
		Progress();
	}
	
	public override bool Progress ()
	{
		if(phase == 0)
		{
			DisplayExternalVisual();
			ActionTextAnnounce();
			actor.SetVisual(ED_UNIT_ANIMATIONS.Panic);
			actor.Flip(ED_DIRECTION.Left);
			phase = 1;
		}
		else if(phase == 1) {
			if(actor.MoveTowardsLeftEdge(2.0f)) {
				actor.MoveToPrevFloor();
			} else if(actor.CurrentFloor() == Game.Overworld && actor.CurrentRegion() <= 0) {
				phase = 2;
			}
		}
		else if(phase == 2) {
			actor.SetVisual(ED_UNIT_ANIMATIONS.Idle);
		}
		
		return true;
	}
	
	public override void Cleanup ()
	{
		// The external visual stays up while fear lasts.
		if(!actor.IsFeared())
			EndExternalVisual ();
	}
	
	public override bool Ready ()
	{
		return actor.IsFeared();
	}
	
	public override void Resume ()
	{
		phase = 0;
		ResumeExternalVisual ();
	}
}
