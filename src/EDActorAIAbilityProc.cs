/*
 * Base for abilities that hook the actor's outgoing damage: on each hit, if usable and the roll
 * passes, Execute runs on the event's actor, the hit may be canceled, and the cooldown starts.
 */
using UnityEngine;

/* Base-class for Proc-effects for OnGiveDamage event hooks to replace damage based on chance */
public class EDActorAIAbilityProc : EDActorAI 
{
	public UnityEngine.GameObject spellTemplate;
	public bool cancelOriginalDamage;

	public int chance = 100;

	void Awake () 
	{
		Init ();
	}

	void Update () 
	{
	}

	new public void Init()
	{
		base.Init();
		actor.onGiveDamage += new EDActorDamageEventHandler(Hook_GiveDamage);
	}

	public void Hook_GiveDamage(object Sender, EDActorDamageEvent e)
	{
		if (CanBeUsed ())
		{
			// Random.Range(0, 100) yields 0 to 99, so chance 100 always fires and 0 never does.
			if (UnityEngine.Random.Range (0, 100) < chance)
			{
				Execute(e.Actor);
				if (cancelOriginalDamage) e.canceled = true;
				EndAndSetCoolDown();
			}
		}
	}

	public virtual void Execute(EDActorBase Target)
	{
		
	}
}
