/*
 * Moves a rogue-type hero to a flank of the enemy that a warrior or rune knight on its floor is
 * fighting. Ready picks the warrior and the flank and stores them in fields that Progress reads,
 * so Progress depends on an earlier Ready call. Validate reports whether the hero shares that
 * target and already stands at the flank.
 */
using System;

public class EDActorAIHeroRoguePosition : EDHeroAI
{
	private EDActorHero Warrior;
	public ED_DIRECTION flank;
	
	void Awake()
	{
		Init ();
	}
	
	void Update()
	{
		Progress();
	}
	
	public bool Validate()
	{
		if(Warrior != null
			&& Warrior.offensiveTarget != null
			&& Warrior.offensiveTarget == Hero.offensiveTarget)
		{
			return Hero.AtFlankPosition(Warrior.offensiveTarget, flank);
		}
		return false;
	}
	
	public override bool Progress ()
	{
		if(!base.Progress())
			return false;
		// If the warrior or its target is gone, the walk resets and waits.
		if(Warrior == null || Warrior.offensiveTarget == null)
		{
			phase = 0;
			return true;
		}
		if(phase == 0) {
			if(actor.IsStealthed()) {
				actor.BreakStealth();
			}
			Hero.SetVisual(ED_UNIT_ANIMATIONS.Walk);
			phase ++;
		}
		else if(phase == 1) {
			Hero.SetVisual(ED_UNIT_ANIMATIONS.Walk);
			if(Hero.MoveToActorFlank(Warrior.offensiveTarget, flank)) {
				phase ++;
			}
		}
		else if(phase == 2) {
			EndAndSetCoolDown();
		}
		return true;
	}
	
	public override bool Ready ()
	{
		if(Hero == null || Hero.CurrentFloor() == null)
			return false;
		
		Warrior = Hero.CurrentFloor().GetHero(ED_HERO_CLASSES.Warrior);
		
		if(Warrior == null) {
			Warrior = Hero.CurrentFloor().GetHero(ED_HERO_CLASSES.RuneKnight);
		}
		
		if(Warrior != null && Warrior.offensiveTarget != null && !Warrior.offensiveTarget.dead)
		{
			// Joins only when sharing the warrior's target or having no target of its own.
			if( Warrior.offensiveTarget == Hero.offensiveTarget || Hero.offensiveTarget == null)
			{
				// The warrior must already be in melee range, and the target must be targetable by
				// this actor.
				if(!Warrior.ActorInRange(Warrior.offensiveTarget, Warrior.StatRange(ED_ATTACK_TYPES.Melee))
					|| !Warrior.offensiveTarget.Targetable(actor, false))
					return false;
				flank = Warrior.ActorFlankPosition(Warrior.offensiveTarget);
				// Ready turns false once the hero already stands at a valid flank.
				return (Hero.FlankPositionValid(Warrior.offensiveTarget, flank) && !Hero.AtFlankPosition(Warrior.offensiveTarget, flank));
			}
		}
		return false;
	}
}
