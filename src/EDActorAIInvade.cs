using UnityEngine;

public class EDActorAIInvade : EDActorAI
{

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
	
	public override void Resume()
	{
		actor.SetVisual(ED_UNIT_ANIMATIONS.Walk);
		actor.Flip(ED_DIRECTION.Left);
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

			// Skip over floor on start if its (Overworld), because that damn
			// main unit will crash into the overworld
			if(actor.CurrentFloor() == Game.Overworld)
				phase ++;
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
					timer.Set(3f);
					if(actor.Game.statTownDestroyed == true)
					{
						actor.Game.IncreaseStatGold(1);
						actor.Game.TownActionText(ED_ACTION_TEXT.Gold, "1");
					}
					else
					{
						actor.Game.DamageTown(actor.StatDamage());
					}
				}
				else if(timer.Ended())
				{
					actor.Death(ED_ACTOR_DEATH_SOURCES.Invasion, null);
					phase ++;
				}
			}
		}
		return true;
	}

	public bool Ready()
	{ return true; }
}
