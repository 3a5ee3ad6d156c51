/*
 * Arms a melee block after the actor takes a melee hit. Init subscribes a tracker to onDamage that
 * records when the last melee hit landed, and Ready passes while that hit is under 1.5 seconds
 * old. Progress shows the visual in phase 0; in phase 1 it activates, hooking beforeDamage, and
 * starts the cooldown. The first melee hit that hook sees is cancelled, announced as Blocked and
 * followed by Clear, and ClearEffects removes the hook.
 */
using UnityEngine;

public class EDActorAIAbilityShieldBlock : EDActorAI {

    private float prevMeleeHitAt;

    private void Awake()
    {
        Init();
    }
	
	private void Update () {
        Progress();
	}

    public void Init()
    {
        base.Init();
        actor.onDamage += Hook_TrackMeleeHits;
    }

    public void Hook_TrackMeleeHits(object Sender, EDActorDamageEvent e)
    {
        // Hits taken while the block is active are not recorded, so they cannot keep Ready
        // passing.
        if (effectActive)
            return;

        if(e.damageType == ED_DAMAGE_TYPE.Melee)
        {
            prevMeleeHitAt = Time.time;
        }
    }

    public void Hook_CancelMeleeDamage(object Sender, EDActorDamageEvent e)
    {
        if (e.damageType == ED_DAMAGE_TYPE.Melee)
        {
            e.canceled = true;
            e.Actor.Game.ActionText(e.Actor, ED_ACTION_TEXT.EffectPositive, "Blocked");
            Clear();
        }
    }

    public override bool Progress()
    {
        if (!base.Progress())
            return false;

        if(phase == 0)
        {
            DisplayExternalVisual();
            phase++;
        }else if(phase == 1)
        {
            Activate();
            EndAndSetCoolDown();
        }

        return true;
    }

    public override void Activate()
    {
        base.Activate();
        actor.beforeDamage += Hook_CancelMeleeDamage;
    }

    public override void ClearEffects()
    {     
        actor.beforeDamage -= Hook_CancelMeleeDamage;
    }

    public override bool Ready()
    {
        // Example: a melee hit at time 10.0 keeps this true until just before 11.5. Because
        // prevMeleeHitAt starts at 0, this is also true during the first 1.5 seconds of play.
        return Time.time - prevMeleeHitAt < 1.5f;
    }
}
