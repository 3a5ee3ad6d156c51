/*
 * Sinks the actor through its floor into the next one. Entering a floor region in region 0 rolls
 * chance; any other region clears the trigger. Phase 0 moves the actor down each frame until it
 * passes the floors' height difference, and phase 1 moves it onto the next floor and starts the
 * cooldown.
 */
using UnityEngine;

/* Thief, ClassAbility, Descend - Thief moves through floor to the next floor */
public class EDActorAIAbilityDescend : EDActorAI 
{
	public int chance = 0;
	private bool descendTrigger;


	void Awake () 
	{
		Init ();
	}
	
	void Update () 
	{
		Progress ();
	}

	new public void Init()
	{
		base.Init();
		actor.onDeliveryEnterFloorRegion += new EDActorDeliveryEventHandler(Hook_EnterRegion);
	}

	public void Hook_EnterRegion(object Sender, EDActorMobileEvent e)
	{
		// Integer Random.Range(1, 100) yields 1 to 99, so chance 0 never triggers and 99 or more
		// always does.
		if (actor.CurrentRegion() == 0) descendTrigger = UnityEngine.Random.Range (1, 100) <= chance;
		else descendTrigger = false;
	}

	public override bool Progress ()
	{
		if (!base.Progress()) return false;
		if (phase == 0) 
		{
			// With floors 10 apart the actor descends at 10 units a second until its Y drops below
			// -10, taking about one second.
			float depth_diff = (actor.CurrentFloor().Y ()) - actor.Game.NextFloor (actor.CurrentFloor()).Y ();
			if (actor.Y () >= -depth_diff)
			{
				actor.MoveRelative (0, -depth_diff*Time.deltaTime, 0);
			} else 
			{
				phase++;
			}
		} else if (phase == 1) 
		{
			actor.MoveToNextFloorKeepPosition();
			EndAndSetCoolDown ();
			descendTrigger = false;
		} 
		return true;
	}
	
	public override bool Ready ()
	{
		return descendTrigger;
	}
}
