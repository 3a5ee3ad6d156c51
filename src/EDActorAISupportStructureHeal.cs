/*
 * When the trap is in phase 1, it waits healDelay seconds, heals the triggering actor by
 * healAmountP and advances the phase. ProgressTrap returns true only on the frame that heals.
 */
using UnityEngine;

public class EDActorAISupportStructureHeal : EDActorAITrap
{
	
	public float healDelay = 0.5f;
	public float healAmountP = 0.1f;




	// Constructor
	void Awake () { Init(); }
	void Update () { Progress(); }




	// Interface
	public override bool ProgressTrap()
	{
		if(phase == 1)
		{
			if(timer.Idle())
			{
				timer.Set(healDelay);
			}
			else if(timer.Ended())
			{
				timer.Reset();
				triggerActor.Heal(healAmountP, actor);
				phase ++;
				return true;
			}
		}
		return false;
	}
}
