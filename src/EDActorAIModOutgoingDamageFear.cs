/*
 * Multiplies the damage this actor deals by mod, doubling it by default, whenever the event's
 * actor is feared.
 */
using UnityEngine;

public class EDActorAIModOutgoingDamageFear : EDActorAI
{
	
	public float mod = 2.0f;




	// Constructor
	void Awake () { Init(); }




	// Interface
	public void Init()
	{
		base.Init();
		
		actor.beforeGiveDamage += delegate (object Sender, EDActorDamageEvent e) 
		{
			if(e.Actor.IsFeared())
			{
				e.damage *= mod;
			}
		};
	}
}
