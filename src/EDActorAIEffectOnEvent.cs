/*
 * Turns actor events into effect bursts. Init subscribes hook methods to the actor's or the game's
 * events according to the trigger flags. Each hook filters its event and hands a chosen event
 * target to Execute, which rolls chance, picks targets by targetType and spawns every effect
 * prefab on each target. A counter caps how many bursts fire, and save data carries it. Ready
 * always returns false, so this behaviour acts through its hooks rather than being picked like a
 * regular action.
 */
using System;
using System.Collections.Generic;


public class EDActorAIEffectOnEvent : EDActorAI {
	public bool triggerTravel; // Trigger when defender is traveling
	public bool triggerKill; // Trigger when defender kills target
	public bool triggerDelivery; // Trigger when defender makes a delivery
	public bool triggerInvade; // Trigger when defender invades an enemy floor
	public bool triggerDeath; // Triger when defender dies
	public bool triggerContact; // Trigger when this defender contacts another actor
	public bool triggerOtherEnter; // Trigger when another defender enters the floor this defender is on
	public bool triggerTakeDamage;
	public bool triggerDealDamage;
	public bool triggerSpawn;
	public bool triggerOtherDeath;
	public ED_ACTOR_GROUPS contactGroup;
	public ED_CONTACT_TARGETS contactTarget;
	public ED_TRAVEL_DIRECTIONS travelDirection;
	public ED_FLOOR_THEMES travelFloor;
	public int chance = 100;
	/// <summary>
	/// Cap on successful bursts; zero or below means no cap.
	/// </summary>
	public int maxTriggers = 10;
	/// <summary>
	/// -1 means any region; any other value makes Init use region-entry events and makes
	/// Hook_Travel accept only that region.
	/// </summary>
	public int travelRegion = -1;
	public bool travelTriggerOnHomeFloor;
	public bool travelTriggerOnRegionCenterOnly;
	public EDActorEffectPrefab[] effects;
	public ED_EFFECT_TARGETS targetType;
	public EDEffectOnEventConfig_OtherDeath configOtherDeath;
	private int triggeredNum;
	
	void Awake()
	{
		Init();
	}
	
	public void Init()
	{
		base.Init();
		if(triggerTravel)
		{
			// Plain floor entry is used unless a specific region or region-center entry is wanted;
			// both of those need the region events.
			if(travelRegion == -1 && !travelTriggerOnRegionCenterOnly)
			{
				if(travelDirection == ED_TRAVEL_DIRECTIONS.Any || travelDirection == ED_TRAVEL_DIRECTIONS.Invasion)
					actor.onInvasionEnterFloor += Hook_Travel;
				if(travelDirection == ED_TRAVEL_DIRECTIONS.Any || travelDirection == ED_TRAVEL_DIRECTIONS.Delivery)
					actor.onDeliveryEnterFloor += Hook_Travel;
			}
			else
			{
				if(travelDirection == ED_TRAVEL_DIRECTIONS.Any || travelDirection == ED_TRAVEL_DIRECTIONS.Invasion)
					actor.onInvasionEnterFloorRegion += Hook_Travel;
				if(travelDirection == ED_TRAVEL_DIRECTIONS.Any || travelDirection == ED_TRAVEL_DIRECTIONS.Delivery)
					actor.onDeliveryEnterFloorRegion += Hook_Travel;
			}
		}
		if(triggerDeath)
			actor.beforeDeath += Hook_Death;
		if(triggerKill)
			actor.onKill += Hook_Kill;
		if(triggerContact)
			actor.onContact += Hook_Contact;
		if(triggerTakeDamage)
			actor.onDamage += Hook_TakeDamage;
		if(triggerDelivery)
			actor.onDeliveryContact += Hook_Delivery;
		if(triggerOtherEnter)
			actor.onOtherEnterFloor += Hook_OtherEnterFloor;
		if(triggerSpawn)
			actor.onSpawn += Hook_Spawn;
		if(triggerDealDamage)
			actor.onGiveDamage += Hook_DealDamage;
		// Subscribed on the game rather than the actor, so it hears every actor's death;
		// FinalizeDestroy removes it again.
		if(triggerOtherDeath)
			actor.Game.beforeActorDeath += Hook_OtherDeath;
	}
	
	/// <summary>
	/// Subclass hook run once per target, after that target's effects are added.
	/// </summary>
	public virtual void Addon(EDActorBase eventTarget = null)
	{
		
	}
	
	/// <summary>
	/// Subclass veto checked after the cap and before the chance roll; returning false skips the
	/// event without using up a trigger.
	/// </summary>
	public virtual bool CustomValidate(EDActorBase eventTarget = null)
	{
		return true;
	}
	
	public bool Execute(EDActorBase eventTarget = null)
	{
		if(CanBeUsed())
		{
			// E.g. maxTriggers 3 with triggeredNum 3 stops here, while maxTriggers 0 skips the
			// check.
			if(maxTriggers > 0 && triggeredNum >= maxTriggers)
				return false;
			if(!CustomValidate(eventTarget))
				return false;
			// Integer Random.Range excludes its upper bound, so the roll is 0 to 99: chance 100
			// always passes, and chance 25 passes on rolls 0 to 24.
			if(UnityEngine.Random.Range(0,100) < chance)
			{
				List<EDActorBase> actors = new List<EDActorBase>();
				if(targetType == ED_EFFECT_TARGETS.Friends) {
					// Friends and enemies are gathered within a range equal to the manager's
					// width.
					foreach(EDActorBase target in actor.GetFriendsInRange(actor.manager.width))
						actors.Add(target);
				} else if(targetType == ED_EFFECT_TARGETS.Enemies) {
					foreach(EDActorBase target in actor.GetEnemiesInRange(actor.manager.width))
						actors.Add(target);
				} else if(targetType == ED_EFFECT_TARGETS.Self) {
					actors.Add(actor);
				} else if(targetType == ED_EFFECT_TARGETS.EventTarget) {
					// An event without a target aborts before the cooldown and the counter are
					// touched.
					if(eventTarget == null)
						return false;
					actors.Add(eventTarget);
				}
				
				foreach(EDActorBase target in actors)
				{
					if(usageName != null)
						target.Game.ActionText(target, actionTextType, usageName);
					foreach(EDActorEffectPrefab effectPrefab in effects)
					{
						// A null from SpawnEffect skips that prefab for this target.
						EDActorEffect effect = effectPrefab.SpawnEffect(target, actor);
						if(effect != null)
							target.AddEffect(effect);
					}
					Addon(target);
				}
				// Cooldown and count apply once per burst, whatever the number of targets,
				// including none.
				EndAndSetCoolDown();
				triggeredNum++;
				return true;
			}
		}
		return false;
	}
	
	public void Hook_Contact(object sender, EDActorEvent e)
	{
		// Ignores contacts with no source actor or from the wrong group; Both accepts any group.
		if(e.SourceActor == null || (e.SourceActor.group != contactGroup && contactGroup != ED_ACTOR_GROUPS.Both))
			return;
		// In Owner mode only contact from the actor that owns this one counts.
		if(contactTarget == ED_CONTACT_TARGETS.Owner && e.SourceActor != actor.OwnedBy)
			return;
		Execute(e.SourceActor);
	}
	
	public void Hook_Delivery(object sender, EDActorEvent e)
	{
		Execute(e.SourceActor);
	}
	
	public void Hook_Death(object sender, EDActorDeathEvent e)
	{
		// Dismissal deaths don't fire; otherwise the event target is the death's source actor.
		if(e.Source == ED_ACTOR_DEATH_SOURCES.Dismissal)
			return;
		Execute(e.SourceActor);
	}
	
	public void Hook_OtherDeath(object sender, EDActorDeathEvent e)
	{
		// Skips this actor's own death, since the handler hears the game-wide event.
		if((e.Actor.group == configOtherDeath.group || configOtherDeath.group == ED_ACTOR_GROUPS.Both) && e.Actor != actor)
		{
			// AnyFloorOfTheme needs the dead actor's floor theme to match, and SameFloor needs it
			// on this actor's floor; other scopes apply no floor filter.
			if(configOtherDeath.scope == ED_EVENT_TRIGGER_SCOPE.AnyFloorOfTheme)
			{
				if(e.Actor.CurrentFloor().theme != configOtherDeath.floorTheme)
					return;
			}
			else if(configOtherDeath.scope == ED_EVENT_TRIGGER_SCOPE.SameFloor)
			{
				if(e.Actor.CurrentFloor() != actor.CurrentFloor())
					return;
			}
			Execute(e.Actor);
		}
	}
	
	public void Hook_TakeDamage(object sender, EDActorDamageEvent e)
	{
		Execute(e.SourceActor);
	}
	
	public void Hook_DealDamage(object sender, EDActorDamageEvent e)
	{
		Execute(e.Actor);
	}
	
	public void Hook_OtherEnterFloor(object sender, EDActorEvent e)
	{
		if(e.Actor.group != contactGroup && contactGroup != ED_ACTOR_GROUPS.Both)
			return;
		Execute(e.Actor);
	}
	
	public void Hook_Kill(object sender, EDActorDeathEvent e)
	{
		Execute(e.Actor);
	}
	
	public void Hook_Spawn(object sender, EDActorEvent e)
	{
		Execute(e.Actor);
	}
	
	public void Hook_Travel(object Sender, EDActorMobileEvent e)
	{
		// Entering the home floor is ignored unless travelTriggerOnHomeFloor is set.
		if(e.Floor == actor.Home.Floor && !travelTriggerOnHomeFloor)
			return;
		if(travelRegion > -1 && e.Actor.CurrentRegion() != travelRegion)
			return;
		if(travelFloor != ED_FLOOR_THEMES.Any && e.Actor.CurrentFloor().theme != travelFloor)
			return;
		Execute(e.Actor);
	}
	
	public override EDSaverAIState SaverObject()
	{
		EDSaverAIState saver = base.SaverObject ();
		saver.customInt = triggeredNum;
		return saver;
	}
	
	public override void LoadFromSaverObject(EDSaverAIState data)
	{
		base.LoadFromSaverObject(data);
		triggeredNum = data.customInt;
	}
	
	public override bool RequireSave()
	{
		// Saved only once a capped trigger has fired, because uncapped counts are never checked.
		return triggeredNum > 0 && maxTriggers > 0;
	}
	
	public override void FinalizeDestroy()
	{
		if(triggerOtherDeath)
			actor.Game.beforeActorDeath -= Hook_OtherDeath;
	}
	
	public override bool Ready()
	{
		return false;
	}
}
