/*
 * Applies one effect to the closest fitting actor in range whenever the base Progress allows, then
 * starts a cooldown. Ready requires the actor to be inside the manager's left-right bounds and
 * suitable actors nearby.
 */
using System;

public class EDActorAIEffectRange : EDActorAI
{
	public float range;
	public ED_ACTOR_GROUPS targetGroup;
	public EDActorEffectPrefab effect;
	
	void Start()
	{
		Init();
	}
	
	void Update()
	{
		Progress();
	}
	
	public override bool Progress ()
	{
		if(!base.Progress())
			return false;
		EDActorBase target;
		// A targetGroup different from the actor's own group means enemies; the same group means
		// friends.
		if(targetGroup != actor.group)
			target = actor.ClosestEnemy(range);
		else
			target = actor.ClosestFriend(range);
		if(target == null)
			return false;
		
		DisplayExternalVisualAtActor(target);
		
		target.AddEffect(effect.SpawnEffect(target, actor));
		EndAndSetCoolDown();
		
		return true;
	}
	
	public override bool Ready ()
	{
		if(actor.X() < actor.manager.left || actor.X() > actor.manager.right)
			return false;
		if(targetGroup != actor.group)
			return actor.EnemiesNearby(range) && actor.IsAggresive();
		else
			return actor.FriendsNearby(range);
	}
}
