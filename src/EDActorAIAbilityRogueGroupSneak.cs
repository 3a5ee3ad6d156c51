/*
 * Applies the sneak effect to the actor and to every friend within the manager's width that has no
 * offensive target and is targetable, then activates itself and starts the cooldown in one pass.
 * While active, CanBeUsed blocks reuse. When Clear runs and any applied effect has expired,
 * CheckRequirements fails, and ClearEffects expires the rest.
 */
using UnityEngine;
using System.Collections.Generic;
 
 /* Rogue, ClassAbility, Sneak */
public class EDActorAIAbilityRogueGroupSneak : EDActorAI 
{
	public EDActorEffectPrefab effectPrefab;
	/// <summary>
	/// Effects from the latest use, rebuilt on each use so only the current batch is checked and
	/// expired.
	/// </summary>
	private List<EDActorEffect> effects;

	void Awake () 
	{
		Init ();
	}

	void Update () 
	{
		Progress ();
	}

	public new void Init()
	{
		base.Init ();
		effects = new List<EDActorEffect>();
	}

	public override bool CheckRequirements ()
	{
		foreach (EDActorEffect effect in effects)
		{
			// A single expired effect is enough to end the whole group's sneak.
			if (effect.activeUntil < Time.time) return false;
		}
		return true;
	}

	public override void ClearEffects ()
	{
		foreach (EDActorEffect effect in effects)
		{
			effect.activeUntil = 0;
		}
	}
	
	public void SetEffect (EDActorBase other)
	{
		EDActorEffect effect = effectPrefab.SpawnEffect (other);
		other.AddEffect (effect);
		effects.Add (effect);
	}
	
	public override bool Progress ()
	{
		if (!base.Progress()) return false;
		effects.Clear ();
		foreach (EDActorBase ally in actor.GetFriendsInRange(actor.manager.width, delegate(EDActorBase x) {
				return x.offensiveTarget == null && x.Targetable();
			}, false))
		{
			SetEffect (ally);
		}
		SetEffect (actor);
		Activate ();
		EndAndSetCoolDown();
		return true;
	}
	
	public override bool Ready ()
	{
		return actor.FriendsExist (delegate(EDActorBase x) {
			return x.offensiveTarget == null && x.Targetable();
		}, false);
	}
}
