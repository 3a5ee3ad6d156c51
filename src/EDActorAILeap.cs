/*
 * Leaps the actor to another region's spawn point on its current floor when a non-mobile enemy is
 * close. Ready chooses targetRegion and refuses if non-mobile enemies already stand near that
 * spawn point. Progress then plays the special animation, moves at speedMod until it arrives, and
 * ends with idle and a cooldown.
 */
using UnityEngine;

public class EDActorAILeap : EDActorAI
{

	private int targetRegion;
	private float targetX;

	public float speedMod = 3.0f;




	// Constructor
	void Awake () { Init(); }
	void Update () { Progress(); }




	// Interface
	public override bool Progress()
	{
		if(base.Progress() == false)
			return false;
		if(phase == 0)
		{
			targetX = actor.CurrentFloor().GetRegionSpawnPoint(targetRegion);
			actor.SetVisual(ED_UNIT_ANIMATIONS.Special);
			ActionTextAnnounce();
			phase++;
			Debug.Log("LEAP: " + targetRegion + " : " + targetX);
		}
		else if(phase == 1)
		{
			if(actor.MoveTowardsLocation(targetX, speedMod))
			{
				EndAndSetCoolDown();
				actor.SetVisual(ED_UNIT_ANIMATIONS.Idle);
			}
		}
		return true;
	}
	
	public override bool Ready()
	{
		// Once the leap has started, Ready stays true so that the move can finish.
		if(phase > 0)
			return true; // Make sure move is completed
		if(actor.EnemiesNearby(1, delegate(EDActorBase other){ return !other.IsMobile(); }))
		{
			EDFloor floor = actor.CurrentFloor();
			int region = actor.CurrentRegion();
			// Region 0 leaps to region 2, and regions 1 and 2 leap to region 0. Any other region
			// keeps the previous targetRegion.
			if(region == 0)
				targetRegion = 2;
			else if(region == 1)
				targetRegion = 0;
			else if(region == 2)
				targetRegion = 0;
			if(actor.EnemiesNearLocation(floor.GetRegionSpawnPoint(targetRegion), 1, delegate(EDActorBase other){ return !other.IsMobile(); }))
				return false;
			return true;
		}
		return false;
	}
}
