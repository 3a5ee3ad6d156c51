/*
 * Base for abilities that channel before acting. Phase 0 sets a channelTime timer, the Channel
 * animation and the gauge text. Phase 1 fills the gauge until the timer ends, then calls Execute,
 * ends into cooldown and clears the gauge. Phase 2 waits finalizeTime. Subclasses override Execute
 * and may override OnChannelStart and OnChannelEnd. A stun while the timer runs aborts into
 * cooldown, and a failed target check resets phase 0 or ends later phases.
 */
using UnityEngine;

public class EDActorAIChanneledAbility : EDActorAITargetedAbility {
    public float channelTime = 1f;
    public float finalizeTime = 1f;

    public string channelText = string.Empty;

    private void Awake()
    {
        Init();
    }
	
	private void Update () {
        Progress();
	}

    public virtual void Execute()
    {
        
    }

    public virtual void OnChannelStart()
    {

    }

    public virtual void OnChannelEnd()
    {

    }

    public override bool Ready()
    {
        // Once a channel has started, Ready stays true, so the channel keeps progressing even if
        // the base readiness would now fail.
        if (phase > 0)
            return true;

        return base.Ready();
    }

    public override void Resume()
    {
        if(phase == 0)
        {
            timer.Reset();
        }

        Debug.Log("Resumed channel from phase " + 0 + " : " + actor.GetSpawnId());
    }

    public override void Cleanup()
    {
        // Resets to phase 0 and empties the gauge, so an interrupted channel starts over.
        phase = 0;
        actor.UpdateChannelingGauge(0);
    }

    public override bool Progress()
    {
        if(actor.IsStunned())
        {
            // Only a channel whose timer is running is aborted; with an idle timer the stun just
            // blocks this call.
            if (!timer.Idle())
            {
                EndAndSetCoolDown();
                actor.UpdateChannelingGauge(0);
                actor.Game.GetHintManager().Deactivate(EDHintManager.ID_INTERRUPT_CAST);
            }

            return false;
        }


        if (!base.Progress())
            return false;
        
        if(!ValidateTarget())
        {
            //Keep channel for next lvl progress
            if(phase == 0)
            {
                timer.Reset();
            }else
            {
                EndAndSetCoolDown();
            }
            
            return false;
            
        }

        //Flip to target
        if(IsSingleTarget())
        {
            actor.Flip(actor.GetActorDirectionX(GetTarget()));
        }

        if(phase == 0)
        {
            timer.Set(channelTime);
            ActionTextAnnounce();
            actor.SetVisual(ED_UNIT_ANIMATIONS.Channel);

            // The fallback writes to the field, so usageName stays as the text for later casts.
            if (channelText == string.Empty)
                channelText = usageName;

            // OnChannelStart runs before the gauge text is set, so an override can still change
            // channelText; the effect subclass does this.
            OnChannelStart();
            //Casting Name
            actor.GetChannelingGauge().SetText(channelText);
            phase++;
        }else if(phase == 1)
        {
            if(timer.Ended())
            {
                timer.Reset();
                // Execute runs only after the timer has ended, once the target passed
                // ValidateTarget on this same call.
                Execute();

                if (IsSingleTarget())
                {
                    //Display External Visual (Lightning, etc)
                    DisplayExternalVisualAtActor(GetTarget());
                }

                actor.SetVisual(ED_UNIT_ANIMATIONS.Idle);

                //Skip last phase & end animation, start cooldown
                phase++;
                
                EndAndSetCoolDown();
                OnChannelEnd();
                actor.UpdateChannelingGauge(0);
            }else
            {
                //Cast Gauge Spell
                actor.UpdateChannelingGauge(timer.ProgressPercentage());
            }
        }else if(phase == 2)
        {
            if(timer.Idle())
            {
                actor.UpdateChannelingGauge(0);
                timer.Set(finalizeTime);
            }else if(timer.Ended())
            {
                EndAndSetCoolDown();
            }
        }

        
        return true;
    }
}
