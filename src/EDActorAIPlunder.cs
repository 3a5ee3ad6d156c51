/*
 * Raids the town in a loop. It walks left through previous floors with invasion events until it
 * reaches the overworld. There it damages the town once and waits 3 / plunderSpeed seconds, then
 * carries the loot right at carrySpeed through next floors with delivery events down to the lair.
 * Finally it walks to the dungeon master unit, adds StatCapacity gold with action text and goes
 * back to phase 0 to raid again. regionEvent is kept across legs to avoid repeating region events.
 */
using UnityEngine;

public class EDActorAIPlunder : EDActorAI
{


	public ED_GATHER_RESOURCE resourceType = ED_GATHER_RESOURCE.Mana;
	public float plunderSpeed = 1;
	public float carrySpeed = 0.66f;
	private int regionEvent = -1;




	// Constructor
	void Awake () { Init(); }
	void Update () { Progress(); }




	// Interface
	public void Init()
	{
		base.Init();
	}
	
	public void Reset()
	{ }

	public override void Resume()
	{
		// Phases 3 and 4 carry loot, so resuming there restores the carry animation instead of the
		// walk.
		if(phase < 3)
			actor.SetVisual(ED_UNIT_ANIMATIONS.Walk);
		else
			actor.SetVisual(ED_UNIT_ANIMATIONS.Carry);
	}

	public override bool Progress()
	{
		if(base.Progress() == false)
			return false;
		if(phase == 0)
		{ // Prep for Display
			actor.SetVisual(ED_UNIT_ANIMATIONS.Walk);
			actor.Flip(ED_DIRECTION.Left);
			phase++;
		}
		else if(phase == 1)
		{ // Walk until left hand side of dungeon.
			if(actor.MoveTowardsLeftEdge(1f))
			{ // On floor exit
				actor.OnInvasionExitFloor(new EDActorMobileEvent(actor, actor.CurrentFloor(), null));
				actor.MoveToPrevFloor();
				actor.OnInvasionEnterFloor(new EDActorMobileEvent(actor, actor.CurrentFloor(), null));
				if(actor.CurrentFloor() == Game.Overworld)
				{
					phase ++;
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
		{ // Bash down walls until small hole appears
			if(actor.MoveTowardsLeftEdge(1f))
			{
				if(timer.Idle())
				{
					// The town takes damage when the timer starts. With plunderSpeed 1 the wait is
					// 3 seconds; with 2 it is 1.5.
					timer.Set(3 / plunderSpeed);
					actor.Game.DamageTown(actor.StatDamage());
				}
				else if(timer.Ended())
				{ // CarryingStuff, walk right
					actor.Flip(ED_DIRECTION.Right);
					actor.SetVisual(ED_UNIT_ANIMATIONS.Carry);
					// Resetting leaves the timer idle, so the next raid's phase 2 damages the town
					// again.
					timer.Reset();
					phase ++;
				}
			}
		}
		else if(phase == 3)
		{ // Walk until bottom dungeon.
			if(actor.MoveTowardsRightEdge(carrySpeed))
			{ // On floor exit
				actor.OnDeliveryExitFloor(new EDActorMobileEvent(actor, actor.CurrentFloor(), null));
				actor.MoveToNextFloor();
				actor.OnDeliveryEnterFloor(new EDActorMobileEvent(actor, actor.CurrentFloor(), null));
				if(actor.CurrentFloor() == Game.Lair)
				{
					phase ++;
				}
			}
			else
			{ // On walking event
				int region = actor.CurrentRegion();
				if(actor.WithinRegionCenter() && regionEvent != region)
				{
					actor.OnDeliveryEnterFloorRegion(new EDActorMobileEvent(actor, actor.CurrentFloor(), null));
					regionEvent = region;
				}
			}
		}
		else if(phase == 4)
		{ // CarryingStuff, walk right
			// The final walk targets the dungeon master unit on the lair floor at carry speed.
			if(actor.MoveTowardsActor(Game.DungeonMasterUnit(), carrySpeed))
			{
				Game.IncreaseStatGold(actor.StatCapacity());
				Game.ActionText(Game.DungeonMasterUnit(), ED_ACTION_TEXT.Gold, "+" + actor.StatCapacity());
				// Phase 0 faces left again and starts the next raid from here.
				phase = 0;
				actor.Flip(ED_DIRECTION.Left);
			}
		}
		return true;
	}
	
	public bool Ready()
	{
		return true;
	}
}
