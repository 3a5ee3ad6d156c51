/*
 * Gives the actor and every friend within the manager's width a timed Attack bonus equal to the
 * actor's level, shows the external visual and starts the cooldown, all in one pass. Ready allows
 * it only while a Warrior hero is on the current floor and the actor is in region 2.
 */
using UnityEngine;
using System.Collections.Generic;
 
 /* Warrior, ClassAbility, Battle Aura */
public class EDActorAIAbilityBattleAura : EDActorAI 
{
	void Awake () 
	{
		Init ();
	}
	
	void Update () 
	{
		Progress ();
	}

	public void SetEffect (EDActorBase other)
	{
		EDActorEffectStatMod effect = new EDActorEffectStatMod(ED_STAT_TYPES.Attack, actor.StatLevel());
		effect.Set (other, duration);
		other.Game.ActionText(other, ED_ACTION_TEXT.EffectPositive, usageName);
		other.AddEffect (effect);
	}

	public override bool Progress ()
	{
		if (!base.Progress()) return false;
		if (phase == 0) {
			DisplayExternalVisual ();
			List<EDActorBase> allies = actor.GetFriendsInRange(actor.manager.width, false);
			foreach (EDActorBase ally in allies)
			{
				SetEffect(ally);
			}
			SetEffect(actor);
			// Phase stays 0, so with a positive coolDown it is the cooldown check in CanBeUsed
			// that stops this repeating next frame.
			EndAndSetCoolDown();
		}
		return true;
	}
	
	public override bool Ready ()
	{
		return actor.CurrentFloor().GetHero(ED_HERO_CLASSES.Warrior, true) != null && actor.CurrentRegion() == 2;
	}
}
