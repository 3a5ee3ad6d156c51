/*
 * Heals every target from the channeled ability's target list once the group's average health
 * ratio falls to triggerAtHealth or below.
 */
using System;

public class EDActorAIGroupHeal : EDActorAIChanneledAbility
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
	
	public override void Execute ()
	{
		foreach(EDActorBase target in GetTargets())
		{
			DisplayExternalVisualAtActor(target);
			ActionTextAnnounce();
			target.Heal (healAmount, actor);
		}
	}
	
	public float GetAverageHealth()
	{
		// Averages the caster with friends in range; e.g. ratios 0.5 and 1.0 give 0.75, which is
		// above the default 0.66, so no heal happens.
		float sum = actor.StatHealth() / actor.StatMaxHealth();
		int num = 1;
		foreach(EDActorBase target in actor.GetFriendsInRange(actor.manager.width))
		{
			sum += target.StatHealth() / target.StatMaxHealth();
			num++;
		}
		return (sum/num);
	}
	
	public override bool Ready ()
	{
		if(!base.Ready ())
			return false;
		return GetAverageHealth () <= triggerAtHealth;
	}
}
