/*
 * Subscribes to the game's floor-entry event in Awake and unsubscribes on destroy; any entering
 * actor in the Heroes group loses stealth.
 */
using UnityEngine;

/* Stealth Specialist, AbilityClass, All-seeing eyes */
public class EDActorAIAbilityAllSeeingEye : EDActorAI 
{
	void Awake () 
	{
		Init ();
		Game.onActorEnterFloor += Hook_OnActorEnter;
	}

	public override void FinalizeDestroy()
	{
		Game.onActorEnterFloor -= Hook_OnActorEnter;
	}

	public void Hook_OnActorEnter (object sender, EDActorEvent e)
	{
		if (e.Actor.group == ED_ACTOR_GROUPS.Heroes)
		{
			e.Actor.BreakStealth();
		}
	}
}
