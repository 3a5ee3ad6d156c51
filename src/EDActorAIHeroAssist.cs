/*
 * Sends a hero toward an ally's enemy that is not yet within its reach. GetAssistTarget scans
 * assistOrder for that enemy, Progress walks to it, and the behaviour then ends with a cooldown.
 */
using System;

public class EDActorAIHeroAssist : EDHeroAI
{
	public ED_ASSIST_RULES assistRule;
	public ED_HERO_CLASSES[] assistOrder;
	public EDActorBase CurrentTarget;
	public ED_ATTACK_TYPES attackType;
	
	// Use this for initialization
	void Start () {
		Init ();
	}
	
	// Update is called once per frame
	void Update () {
		Progress ();
	}
	
	public override bool Progress ()
	{
		if(!base.Progress())
			return false;
		// A missing or dead target is replaced, and the walk restarts from phase 0 on the next
		// tick.
		if(CurrentTarget == null || CurrentTarget.dead)
		{
			CurrentTarget = GetAssistTarget();
			phase = 0;
			return true;
		}
		if(phase == 0)
		{
			Hero.SetVisual (ED_UNIT_ANIMATIONS.Walk);
			phase ++;
		}
		else if(phase == 1)
		{
			if(Hero.MoveTowardsActor(CurrentTarget, 1.0f, 1.0f))
			{
				phase++;
			}
		}
		else if(phase == 2)
		{
			CurrentTarget = null;
			EndAndSetCoolDown();
		}
		return true;
	}
	
	public override void Resume ()
	{
		phase = 0;
	}
	
	public EDActorBase GetAssistTarget()
	{
		int i;
		EDActorHero target = null;
		for(i=0; i<assistOrder.Length; i++)
		{
			target = Hero.CurrentFloor().GetHero(assistOrder[i]);
			// The first listed hero on this floor whose offensive target lies outside this hero's
			// range for attackType wins; a target already in range is passed over.
			if(target != null && target.offensiveTarget != null && !Hero.ActorInRange(target.offensiveTarget, Hero.StatRange(attackType)) )
				return target.offensiveTarget;
		}
		return null;
	}
	
	public override bool Ready ()
	{
		return (GetAssistTarget() != null);
	}
}
