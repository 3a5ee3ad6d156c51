/*
 * Walks left floor by floor to previous floors, raising invasion events on exits, entries and
 * region centres. It turns back at the perimeter limit, the overworld or the top floor, then walks
 * right through the next floors with delivery events. When it reaches its home floor and region it
 * ends with a cooldown. Resume idles the actor, faces it along the current leg, and delays the
 * restart through resumeAt.
 */
using UnityEngine;

public class EDActorAIPatrol : EDActorAI
{

	private float resumeAt = 0;

	private int regionEvent = -1;




	// Constructor
	void Start () { Init(); }
	void Update () { Progress(); }




	// Interface
	public void Init()
	{
		base.Init();
	}
	
	public void Reset()
	{ }
	
	public override bool Progress()
	{
		if(base.Progress() == false)
			return false;
			
		// While resumeAt is set, Progress reports false until that time passes, then restarts the
		// walk animation.
		if(resumeAt > 0)
		{
			if(Time.time < resumeAt)
			{
				return false;
			}
			else
			{
				resumeAt = 0;
				actor.SetVisual(ED_UNIT_ANIMATIONS.Walk);
			}
		}

		if(phase == 0)
		{ // Go to prev floor
			actor.SetVisual(ED_UNIT_ANIMATIONS.Walk);
			actor.Flip(ED_DIRECTION.Left);
			// Setting the start to 0 means region 0 of the first floor raises no region event.
			regionEvent = 0;
			phase++;
		}
		else if(phase == 1)
		{ // has it reach the left edge
			if(actor.MoveTowardsLeftEdge(1f))
			{ // Go to prev floor
				actor.OnInvasionExitFloor(new EDActorMobileEvent(actor, actor.CurrentFloor(), null));
				actor.MoveToPrevFloor();
				actor.OnInvasionEnterFloor(new EDActorMobileEvent(actor, actor.CurrentFloor(), null));
				// With home level 5 and perimeter limit 1, the threshold is max(5 - 2, 0) = 3, so
				// the patrol turns at level 3 or below. A limit of -1 disables the level check.
				int floorThreshold = Mathf.Max(actor.Home.Floor.level - (actor.StatPerimiterLimit() + 1), 0);
				if((actor.StatPerimiterLimit() > -1 && actor.CurrentFloor().level <= floorThreshold) ||
				   actor.CurrentFloor() == Game.Overworld)
				{ // No longer to limit going past perimiter, turn around
					actor.Flip(ED_DIRECTION.Right);
					regionEvent = -1;
					// Two increments skip phase 2 and go straight to the rightward leg in phase 3.
					phase ++; // floor threshold reached
					phase ++; // ignore toptower code
				}
				else if(actor.CurrentFloor() == Game.TopFloor())
				{ // Exit side of Tower
					// On the top floor, phase 2 first walks to that floor's left edge before
					// turning right.
					phase ++;
					regionEvent = -1;
				}
			}
			else
			{ // On walking event
				int region = actor.CurrentRegion();
				if(actor.WithinRegionCenter() && regionEvent != region)
				{
					actor.OnInvasionEnterFloorRegion(new EDActorMobileEvent(actor, actor.CurrentFloor(), null));
					regionEvent = region;
				}
			}
		}
		else if(phase == 2)
		{ // Turn around
			if(actor.MoveTowardsLeftEdge(1f))
			{
				actor.Flip(ED_DIRECTION.Right);
				timer.Reset();
				regionEvent = -1;
				phase ++;
			}
		}
		else if(phase == 3)
		{ // Go to next floor
			if(actor.MoveTowardsRightEdge(1f))
			{
				actor.OnDeliveryExitFloor(new EDActorMobileEvent(actor, actor.CurrentFloor(), null));
				actor.MoveToNextFloor();
				actor.OnDeliveryEnterFloor(new EDActorMobileEvent(actor, actor.CurrentFloor(), null));
			}
			else
			{ // On walking event
				int region = actor.CurrentRegion();
				if(actor.WithinRegionCenter() && regionEvent != region)
				{
					actor.OnDeliveryEnterFloorRegion(new EDActorMobileEvent(actor, actor.CurrentFloor(), null));
					regionEvent = region;
					// The home check runs only when a new region centre is entered, so phase 4
					// begins at the centre of the home region.
					if(actor.CurrentFloor() == actor.Home.Floor && actor.CurrentRegion() == actor.Home.region)
					{
						phase ++;
					}
				}
			}
		}
		else if(phase == 4)
		{ // has it reach the home
			EndAndSetCoolDown();
		}
		return true;
	}
	
	
	public override void Resume()
	{
		actor.SetVisual(ED_UNIT_ANIMATIONS.Idle);
		if(phase >= 3)
			actor.Flip(ED_DIRECTION.Right);
		else
			actor.Flip(ED_DIRECTION.Left);
		// Random.Range(0, 25) gives 0 to 24, and dividing by 10 gives a pause of 0 to 2.4 seconds.
		resumeAt = Time.time + Random.Range(0, 25) / 10f;
	}
	

	public bool Ready()
	{
		return true;
	}
}
