/*
 * Gives a Speed stat-modifier effect with value 0.5, lasting this ability's duration, to every
 * friend within the floor width and then to the actor itself. Each application shows the usage
 * name as positive action text. Progress does all of this in phase 0 and then starts the cooldown.
 */
using UnityEngine;

public class EDActorAIAbilitySorceressSpeedBuff : EDActorAI {
	
    private void Awake()
    {
        Init();
    }
	
	private void Update () {
        Progress();
	}
	
    public void SetEffect(EDActorBase other)
    {
        EDActorEffectStatMod newEffect = new EDActorEffectStatMod(ED_STAT_TYPES.Speed, 0.5f);
        newEffect.Set(other, this.duration);

        other.Game.ActionText(other, ED_ACTION_TEXT.EffectPositive, this.usageName);
        other.AddEffect(newEffect);
    }


    public override bool Progress()
    {
        if (!base.Progress())
            return false;

        if (phase == 0)
        {
            DisplayExternalVisual();
            foreach (EDActorBase hero in actor.GetFriendsInRange(actor.manager.width, false))
            {
                SetEffect(hero);
            }

            // Apply Sorceress speed bonus to self
            SetEffect(actor);

            EndAndSetCoolDown();
        }

        return true;
    }

    public override bool Ready()
    {
        //sorc must be alive
        return actor.CurrentFloor().GetHero(ED_HERO_CLASSES.Sorceress) != null;
    }
}
