/*
 * A charge in two phases. Phase 0 starts the charge animation facing right. Phase 1 moves the
 * actor toward the right edge at chargeSpeed each frame and stuns each enemy within 0.3 once, then
 * ends with the cooldown when the edge is reached. Ready requires no Warrior hero on the floor,
 * region 0, no offensive target, enemies present and a floor other than the Lair.
 */
using UnityEngine;
using System.Collections.Generic;

 /* Warrior, ClassAbility, Charges forward until the end of screen with a rush */
public class EDActorAIAbilityCharge : EDActorAI 
{
	public float chargeSpeed = 2.0f;
	public float stunDuration = 5.0f;
	/// <summary>
	/// Enemies already stunned by the current charge; cleared in phase 0 so one charge stuns each
	/// target at most once.
	/// </summary>
	private List<EDActorBase> touched;

	void Awake () 
	{
		Init ();
	}
	
	void Update () 
	{
		Progress ();
	}

	new public void Init()
	{
		base.Init();
		touched = new List<EDActorBase>();
	}

	public override bool Progress ()
	{
		if (!base.Progress()) return false;
		if (phase == 0)
		{
			touched.Clear();
			// Trigger Charge Animation and Sound Effect
			actor.SetVisual(ED_UNIT_ANIMATIONS.Charge);
			actor.Flip(ED_DIRECTION.Right);
			phase++;
		} else if (phase == 1)
		{
			if (actor.MoveTowardsRightEdge(chargeSpeed))
			{
				EndAndSetCoolDown();
			} else 
			{
				List<EDActorBase> enemies = actor.GetEnemiesInRange(0.3f); // In front of the character, fixed range
				foreach (EDActorBase enemy in enemies)
				{
					if (!touched.Exists (delegate(EDActorBase x) {
						return x == enemy;
					})) 
					{
						touched.Add (enemy);
						enemy.AddEffectStun (stunDuration);
						enemy.Game.EffectShakeActor (enemy, 0.05f, 0.3f);
					}
				}
			}
		} 
		return true;
	}
	
	public override bool Ready ()
	{
		EDActorHero warrior = actor.CurrentFloor().GetHero(ED_HERO_CLASSES.Warrior, true);
		// Once the charge has started, Ready returns true whatever the other conditions are.
		if (phase != 0) return true;
		if (actor.offensiveTarget != null) return false;
		return warrior == null && actor.CurrentRegion() == 0 && actor.EnemiesExist() && actor.CurrentFloor () != actor.Game.Lair;

	}
}
