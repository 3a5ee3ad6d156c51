/*
 * Applies its effect prefabs to the dying actor's friends within the floor width, with the dying
 * actor as the source. usageName is shown over a target for each effect it accepts. Only the
 * Friends target type collects targets; any other targetType leaves the list empty. Ready is
 * always false.
 */
using UnityEngine;

public class EDActorAIEffectOnDeath : EDActorAI {
    public ED_EFFECT_TARGETS targetType;
    public EDActorEffectPrefab[] effects;

    private void OnDeathEvent(EDActorDeathEvent ev)
    {
        System.Collections.Generic.List<EDActorBase> targets = new System.Collections.Generic.List<EDActorBase>();
        if(this.targetType == ED_EFFECT_TARGETS.Friends)
        {
            //targeted actor can't be friends
            foreach (EDActorBase t in ev.Actor.GetFriendsInRange(ev.Actor.manager.width, false))
            {
                targets.Add(t);

            }
        }

        //apply effects to targets
        foreach(EDActorBase target in targets)
        {
            foreach(EDActorEffectPrefab effectPrefab in effects)
            {
                // SpawnEffect can return null when the effect is not valid for this target; such
                // effects are skipped without action text.
                EDActorEffect actorEffect = effectPrefab.SpawnEffect(target, ev.Actor); //ev.Actor is the source

                //null means its not valid for this actor / invalid effect
                if(actorEffect != null)
                {
                    target.AddEffect(actorEffect);

                    // The action text repeats once per applied effect, so two effects on one
                    // friend show it twice.
                    if(usageName != null)
                        target.Game.ActionText(target, this.actionTextType, usageName);
                }
            }
        }
    }

    public override bool Ready()
    {
        return false;
    }
}
