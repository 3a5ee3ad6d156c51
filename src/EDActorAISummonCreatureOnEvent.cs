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
		actor.beforeDeath -= Hook_SummonerDeath;
	}

	public void Hook_SummonerDeath(object sender, EDActorDeathEvent e)
	{
		if(CreatureActor != null)
		{
			CreatureActor.Death(ED_ACTOR_DEATH_SOURCES.Dismissal, null, false);
		}
	}

	public override void Addon(EDActorBase actor = null)
	{
		if(CreatureActor != null)
		{
			CreatureActor.Death(ED_ACTOR_DEATH_SOURCES.Dismissal, null, false);
			CreatureActor = null;
		}
		GameObject unit = Instantiate(actorPrefab) as GameObject;
		CreatureActor = unit.GetComponent<EDActorBase>();
		CreatureActor.MoveToFloor(actor.CurrentFloor(), actor.X(), actor.FloorOffsetY());
		if(liveTime > -1)
		{
			CreatureActor.DelayedDeath(liveTime);
		}
		CreatureActor.EnableAI();
		CreatureActor.statModLevel = actor.StatLevel() - levelOffset;
		if(shareHome)
		{
			CreatureActor.Home = new EDActorHome(actor.CurrentFloor(), actor.Home.region);
		}
		CreatureActor.ShowCustomEffectVisual(CreatureActor.Game.effectHire);
		CreatureActor.OwnedBy = actor;
		if(requiresSummonerAlive)
		{
			actor.beforeDeath += Hook_SummonerDeath;
			CreatureActor.onDeath += Hook_CreatureDeath;
		}
	}
}
