/*
 * Heals one target of the channeled ability. Ready acquires targets at or below triggerAtHealth,
 * and Execute heals whichever target is then returned.
 */
using System;

public class EDActorAIHeal : EDActorAIChanneledAbility
{
	public float triggerAtHealth = 0.66f;
	public float healAmount = 0.5f;
	
	void Awake()
	{
		Init ();
	}
	
	void Update()
	{
		Progress();
	}
	
	public override void Execute()
	{
		EDActorBase a = GetTarget ();
		if(a != null)
		{
			a.Heal (healAmount, actor);
		}
	}
	
	public override bool Ready ()
	{	
		return AcquireTargets(delegate(EDActorBase potentialTarget)
		{
			return potentialTarget.StatHealthPercentage() <= triggerAtHealth;
		});
	}
}
