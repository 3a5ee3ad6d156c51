/*
 * Unless the town is destroyed, gives the target an invasion AI at priority 100, a 3600 mind
 * control and a conversion flag.
 */
using UnityEngine;

// Prophet, AI, Convert, mind-control into invasion 

public class EDActorAIAbilityProphetConvert : EDActorAIEffectOnEvent
{
	public override void Addon (EDActorBase target = null)
	{
		if (actor.Game.statTownDestroyed) {
			return;
		}

		EDActorAIInvade invade = target.AddAI<EDActorAIInvade>();
		invade.priority = 100;
		target.AddEffectMindControl(3600f);
		target.SetExtra("prophet.convert" , true);
	}
}
