/*
 * When the inherited event fires, Addon dismisses any earlier creature and spawns actorPrefab at
 * the target's position. The creature has an optional lifetime, level set to the target's level
 * minus levelOffset, ownership by the target, and optionally the target's home region. With
 * requiresSummonerAlive, hooks let the summoner's death dismiss the creature.
 */
using UnityEngine;

public class EDActorAISummonCreatureOnEvent : EDActorAIEffectOnEvent
{

	public float liveTime = -1;
	public GameObject actorPrefab;
	public int levelOffset = 0;
	public bool requiresSummonerAlive = true;
	public bool shareHome = true;

	//Member Variables
	private EDActorBase CreatureActor;




	// Interface
	public void Hook_CreatureDeath(object sender, EDActorDeathEvent e)
	{
		// Removes the summoner-death hook from this behaviour's own actor once the creature dies.
		actor.beforeDeath -= Hook_SummonerDeath;
	}

	public void Hook_SummonerDeath(object sender, EDActorDeathEvent e)
	{
		if(CreatureActor != null)
		{
			CreatureActor.Death(ED_ACTOR_DEATH_SOURCES.Dismissal, null, false);
		}
	}

	public override void Addon(EDActorBase target = null)
	{
		// Only one creature exists per behaviour, so a new summon dismisses the old one first.
		if(CreatureActor != null)
		{
			CreatureActor.Death(ED_ACTOR_DEATH_SOURCES.Dismissal, null, false);
			CreatureActor = null;
		}
		CreatureActor = (Instantiate(actorPrefab) as GameObject).GetComponent<EDActorBase>();
		CreatureActor.MoveToFloor(target.CurrentFloor(), target.X(), target.FloorOffsetY());
		// The default liveTime of -1 means no timed death.
		if(liveTime > -1)
		{
			CreatureActor.DelayedDeath(liveTime);
		}
		CreatureActor.EnableAI();
		CreatureActor.statModLevel = target.StatLevel() - levelOffset;
		if(shareHome)
		{
			CreatureActor.Home = new EDActorHome(target.CurrentFloor(), target.Home.region);
		}
		CreatureActor.ShowCustomEffectVisual(CreatureActor.Game.effectHire);
		CreatureActor.OwnedBy = target;
		if(requiresSummonerAlive)
		{
			target.beforeDeath += Hook_SummonerDeath;
			CreatureActor.onDeath += Hook_CreatureDeath;
		}
	}
}
