/*
 * Runs a gatherer's round trip as a phase machine: gather on a timer, carry the load right floor
 * by floor to the lair, hand it to the dungeon master unit, walk back left to the home floor and
 * home spot, pause, then repeat. Delivery exit, enter, region and contact events are raised along
 * the way. Resume restores the animation and facing of the current phase.
 */
using System;

public class EDActorAIGather : EDActorAI
{
	public float gatherSpeed = 1.0f;
	public ED_GATHER_RESOURCE resourceType = ED_GATHER_RESOURCE.Mana;
	/// <summary>
	/// Region whose center last raised a region event, so that each region fires once while
	/// walking.
	/// </summary>
	private int regionEvent = -1;
	
	void Awake()
	{
		Init();
	}
	
	void Update()
	{
		Progress();
	}
	
	public void Init()
	{
		base.Init();
	}
	
	public void Reset()
	{
		phase = 0;
	}
	
	public override void Resume ()
	{
		if(phase == 0)
		{
			actor.SetVisual(ED_UNIT_ANIMATIONS.Gather);
		}
		else if(phase == 2 || phase == 3)
		{
			actor.SetVisual(ED_UNIT_ANIMATIONS.Carry);
			actor.Flip(ED_DIRECTION.Right);
		}
		else if(phase >= 4)
		{
			actor.SetVisual(ED_UNIT_ANIMATIONS.Walk);
			actor.Flip(ED_DIRECTION.Left);
		}
	}
	
	public override bool Progress ()
	{	
		if(!base.Progress())
			return false;
		
		if(phase == 0)
		{
			if(timer.Idle())
			{
				// Gather time shrinks with speed: gatherSpeed 2 gives 5 seconds.
				timer.Set(10/gatherSpeed);
				actor.SetVisual(ED_UNIT_ANIMATIONS.Gather);
			}
			else if(timer.Ended())
			{
				timer.Reset();
				phase ++;
			}
		}
		// Prepare to return home
		else if(phase == 1)
		{
			actor.SetVisual(ED_UNIT_ANIMATIONS.Carry);
			actor.Flip(ED_DIRECTION.Right);
			phase ++;
		}
		// Walk right to the dungeon edge
		else if(phase == 2)
		{
			if(actor.CurrentFloor() == Game.Lair) 
			{
				phase ++;
				return true;
			}
			if(actor.MoveTowardsRightEdge(1.0f))
			{
				// Exit fires before the floor change and enter fires after it, so each event
				// carries the matching floor.
				actor.OnDeliveryExitFloor(
					new EDActorMobileEvent(
						actor,
						actor.CurrentFloor(),
						null,
						null));
				actor.MoveToNextFloor();
				
				actor.OnDeliveryEnterFloor(
					new EDActorMobileEvent(
						actor,
						actor.CurrentFloor(),
						null,
						null));
				if(actor.CurrentFloor() == Game.Lair) {
					phase ++;
				}
			}
			else
			{
				int tempRegion = actor.CurrentRegion();
				if(actor.WithinRegionCenter() && regionEvent != tempRegion)
				{
					actor.OnDeliveryEnterFloorRegion(
						new EDActorMobileEvent(
							actor,
							actor.CurrentFloor(),
							null,
							null));
					regionEvent = tempRegion;
				}
			}
		}
		// Walk to DM and deliver mana
		else if(phase == 3)
		{
			if(actor.MoveTowardsActor(Game.DungeonMasterUnit(), 1.0f, 1.0f))
			{
				// One load equals the actor's capacity stat; ManaHealth credits both mana and
				// health with it.
				int amount = actor.StatCapacity();
				
				if(resourceType == ED_GATHER_RESOURCE.Mana || resourceType == ED_GATHER_RESOURCE.ManaHealth)
				{
					Game.IncreaseStatMana(amount);
					Game.ActionText(Game.DungeonMasterUnit(), ED_ACTION_TEXT.Mana, "+"+amount);
				}
				else if(resourceType == ED_GATHER_RESOURCE.Gold)
				{
					Game.IncreaseStatGold(amount);
					Game.ActionText(Game.DungeonMasterUnit(), ED_ACTION_TEXT.Gold, "+"+amount);
				}
				
				if(resourceType == ED_GATHER_RESOURCE.Health || resourceType == ED_GATHER_RESOURCE.ManaHealth)
				{
					Game.IncreaseStatHealth (amount);
					Game.ActionText(Game.DungeonMasterUnit(), ED_ACTION_TEXT.Heal, "+"+amount);
				}
				actor.OnDeliveryContact(new EDActorEvent(actor, null));
				
				actor.SetVisual(ED_UNIT_ANIMATIONS.Walk);
				actor.Flip (ED_DIRECTION.Left);
				phase ++;
			}
		}
		// Return back to the spot of initial gathering
		else if(phase == 4)
		{
			if(actor.MoveTowardsLeftEdge(1.0f))
			{
				actor.MoveToPrevFloor();
				// The floor walk stops at the home floor, and phase 5 then walks to the exact home
				// spot.
				if(actor.CurrentFloor() == actor.Home.Floor)
					phase ++;
			}
		}
		else if(phase == 5)
		{
			if(actor.MoveTowardsHome()) 
			{
				actor.SetVisual(ED_UNIT_ANIMATIONS.Idle);
				
				if(timer.Idle())
				{
					// Two-second rest at home before gathering again.
					timer.Set(2f);
				}
				else if(timer.Ended())
				{
					phase = 0;
					timer.Reset();
				}
			}
		}
		return true;
	}
	
	public bool Ready()
	{
		return true;
	}
}
