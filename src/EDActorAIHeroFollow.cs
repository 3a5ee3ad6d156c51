/*
 * Keeps a hero trailing a leading hero. GetFollowTarget picks the leader. Progress raises a
 * fall-into-position event on entry, then follows without end, idling when it arrives and walking
 * otherwise.
 */
using System;

public class EDActorAIHeroFollow : EDHeroAI
{
	public ED_HERO_CLASSES[] followOrder;
	private EDActorHero CurrentTarget;
	public float noticeDistance = 5f;
	
	void Awake()
	{
		Init ();
	}
	
	void Update()
	{
		Progress();
	}
	
	public override bool Progress ()
	{
		if(!base.Progress())
			return false;
		if(phase == 0) {
			CurrentTarget = GetFollowTarget();
			if(CurrentTarget == null)
				return false;
			actor.OnFallIntoPosition(new EDActorEvent(actor, CurrentTarget));
			phase ++;
			actor.SetVisual(ED_UNIT_ANIMATIONS.Walk);
		}
		else if(phase == 1) {
			// Passes the leader's speed over this hero's speed; e.g. 2 over 4 gives 0.5.
			if(Hero.MoveTowardsActor(CurrentTarget, CurrentTarget.MovementSpeed() / Hero.MovementSpeed()))
			{
				actor.SetVisual(ED_UNIT_ANIMATIONS.Idle);
			}
			else
			{
				// A stealthed follower drops stealth while trailing a leader who is not stealthed.
				if(actor.IsStealthed() && !CurrentTarget.IsStealthed()) {
					actor.BreakStealth();
				}
				actor.SetVisual(ED_UNIT_ANIMATIONS.Walk);
			}
		}
		
		
		return true;
	}
	
	public override void Resume ()
	{
		phase = 0;
	}
	
	public void Init()
	{
		base.Init ();
	}
	
	public EDActorHero GetFollowTarget()
	{
		int i;
		EDActorHero target = null;
		for(i=0; i<followOrder.Length; i++)
		{
			target = Hero.CurrentFloor().GetHero(followOrder[i]);
			// Leaders that are feared, burning, dead, standing still with a target, or outside
			// dungeon bounds are skipped.
			if(target == null || target.state_feared > 0 || target.state_on_fire > 0 || target.dead) {
				target = null;
				continue;
			}
			if(!target.MovedRecently() && target.offensiveTarget) {
				target = null;
				continue;
			}
			if(!target.IsWithinDungeonBounds()) {
				target = null;
				continue;
			}
			float dist = Hero.GetActorDistanceX(target);
			// Accepted only within noticeDistance and when either to the left of this hero or
			// closer than 2 units. E.g. with noticeDistance 5, a leader 3 units to the right is
			// skipped and one 3 units to the left is taken.
			if(((target.X() < Hero.X() || dist < 2f) && dist <= noticeDistance))
				break;
			else
				target = null;
		}
		return target;
	}
	
	public override bool Ready ()
	{
		return (GetFollowTarget() != null);
	}
}
