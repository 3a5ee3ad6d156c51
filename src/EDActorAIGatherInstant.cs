/*
 * Gathers and credits resources without walking. A timed gather is followed by an immediate payout
 * shown over the gatherer and a delivery contact event. After a pause of pauseTime seconds the
 * behaviour ends with a cooldown.
 */
using System;

public class EDActorAIGatherInstant : EDActorAI
{
	public float gatherSpeed = 1.0f;
	public float pauseTime = 2.0f;
	public ED_GATHER_RESOURCE resourceType = ED_GATHER_RESOURCE.Mana;
	private int regionEvent = -1;
	
	void Start ()
	{
		Init();
	}
	
	void Update()
	{
		Progress();
	}
	
	public void Init()
	{
		base.Init();
	}
	
	public void Reset()
	{
		phase = 0;
	}
	
	public override void Resume ()
	{
		if(phase == 0)
		{
			actor.SetVisual(ED_UNIT_ANIMATIONS.Gather);
		}
	}
	
	public override bool Progress ()
	{	
		if(!base.Progress())
			return false;
		
		if(phase == 0)
		{
			if(timer.Idle())
			{
				// E.g. gatherSpeed 0.5 gives a 20-second gather.
				timer.Set(10/gatherSpeed);
				actor.Flip(ED_DIRECTION.Right);
				actor.SetVisual(ED_UNIT_ANIMATIONS.Gather);
			}
			else if(timer.Ended())
			{
				timer.Reset();
				phase ++;
			}
		}
		else if(phase == 1)
		{
			// The payout equals the capacity stat; ManaHealth credits both mana and health.
			int amount = actor.StatCapacity();
				
			if(resourceType == ED_GATHER_RESOURCE.Mana || resourceType == ED_GATHER_RESOURCE.ManaHealth)
			{
				Game.IncreaseStatMana(amount);
				Game.ActionText(actor, ED_ACTION_TEXT.Mana, "+"+amount);
			}
			else if(resourceType == ED_GATHER_RESOURCE.Gold)
			{
				Game.IncreaseStatGold(amount);
				Game.ActionText(actor, ED_ACTION_TEXT.Gold, "+"+amount);
			}

			if(resourceType == ED_GATHER_RESOURCE.Health || resourceType == ED_GATHER_RESOURCE.ManaHealth)
			{
				Game.IncreaseStatHealth (amount);
				Game.ActionText(actor, ED_ACTION_TEXT.Heal, "+"+amount);
			}
			
			// Raised here as well, so delivery hooks also fire for this gatherer.
			actor.OnDeliveryContact(new EDActorEvent(actor, null));
			actor.SetVisual(ED_UNIT_ANIMATIONS.Idle);
			
			phase ++;
		}
		else if(phase == 2) {
			if(timer.Idle()) {
				timer.Set(pauseTime);
			}
			else if(timer.Ended())
			{
				EndAndSetCoolDown ();
			}
		}
		return true;
	}
	
	public bool Ready()
	{
		return true;
	}
}
