/*
 * Moves a hero right across floors toward the lair, raising a floor region event once at each
 * region center it passes.
 */
using System;

public class EDActorAIHeroAdvance : EDHeroAI
{
	private int regionEvent = -1;
	
	void Awake()
	{
		Init ();
	}
	
	void Update()
	{
		Progress();
	}
	
	public void Init()
	{
		base.Init ();
	}
	
	public override void Resume ()
	{
		phase = 0;
	}
	
	public override bool Progress ()
	{
		if(!base.Progress())
			return false;
		
		if(phase == 0)
		{
			actor.Flip(ED_DIRECTION.Right);
			actor.SetVisual(ED_UNIT_ANIMATIONS.Walk);
			phase ++;
		}
		else if(phase == 1)
		{
			if(actor.MoveTowardsRightEdge(1.0f) )
			{
				// At the lair's right edge the hero stays put instead of changing floor.
				if(actor.CurrentFloor() != actor.Game.Lair)
					actor.MoveToNextFloor ();
			}
			else
			{
				int tempRegion = actor.CurrentRegion();
				if(actor.WithinRegionCenter() && regionEvent != tempRegion)
				{
					actor.CurrentFloor().OnActorEnterRegion(
						new EDActorMobileEvent(
							actor,
							actor.CurrentFloor(),
							null,
							null));
					regionEvent = tempRegion;
				}
			}
		}
		
		return true;
	}
	
	public override bool Ready ()
	{
		if(actor == null)
			return false;
		// A companion holds off while its owner shares its floor and has an offensive target;
		// otherwise the hero advances whenever it can move and is not mind controlled.
		if(Hero.isCompanion) {
			if(Hero.OwnedBy != null && Hero.ActorSameFloor(Hero.OwnedBy) && Hero.OwnedBy.offensiveTarget != null) {
				return false;
			}
		}
		return (!actor.IsMindControlled() && actor.CanMove());
	}
}
