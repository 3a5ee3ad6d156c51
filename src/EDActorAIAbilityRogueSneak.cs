/*
 * Gives the actor a fresh sneak effect when it is alone and not stealthed, expiring any earlier
 * one it spawned, then starts the cooldown.
 */
using UnityEngine;

 /* Rogue, ClassAbility, Sneak */
public class EDActorAIAbilityRogueSneak : EDActorAI 
{
	public EDActorEffectPrefab effectPrefab;
	private EDActorEffect effect;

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
	}

	public override bool Progress ()
	{
		if (!base.Progress()) return false;
		if (phase == 0) 
		{
			ClearEffects();
			effect = effectPrefab.SpawnEffect (actor);
			actor.AddEffect (effect);
			EndAndSetCoolDown ();
		}
		return true;
	}

	public override bool CheckRequirements()
	{
		return !actor.FriendsExist (false);
	}

	public override void ClearEffects ()
	{
		if (effect != null)
		{
			// An activeUntil of 0 puts the end in the past; dropping the reference makes a second
			// call do nothing.
			effect.activeUntil = 0;
			effect = null;
		}
	}

	public override void Cleanup()
	{
		phase = 0;
	}
	
	public override bool Ready ()
	{
		// Ready requires no friends and no current stealth.
		return !actor.IsStealthed() && !actor.FriendsExist(false);
	}
}
