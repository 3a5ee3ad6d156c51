using UnityEngine;

public class EDActorAIChanneledEffectAbility: EDActorAIChanneledAbility {
    public bool randomizeEffect = false;
    public EDActorEffectPrefab[] effects;

    private int selectedEffect = 0;

    /// <summary>
    /// Execute spawns the effect prefabs on the target or targets. With randomizeEffect set,
    /// OnChannelStart picks one effect index per channel and shows that effect's public name as the
    /// channel text. The single-target case then applies only the chosen effect, while the
    /// multi-target case still applies every effect.
    /// </summary>
    public override void Execute()
    {
        //Adding Effects
        if(IsSingleTarget())
        {
            EDActorBase target = GetTarget();
            actor.Flip(actor.GetActorDirectionX(target));

            if (!randomizeEffect)
            {
                foreach (EDActorEffectPrefab e in effects)
                    target.AddEffect(e.SpawnEffect(target, actor));
            }
            else
            {
                target.AddEffect(effects[selectedEffect].SpawnEffect(target, actor));
            }
        }else
        {
            //effects for each target
            foreach(EDActorBase target in GetTargets())
            {
                foreach (EDActorEffectPrefab e in effects)
                    target.AddEffect(e.SpawnEffect(target, actor));
            }
        }
    }

    public override void OnChannelStart()
    {
        if (randomizeEffect)
        {
            //select effect
            selectedEffect = Random.Range(0, effects.Length);

            // An empty publicName keeps the previous channelText.
            if (effects[selectedEffect].publicName != string.Empty)
                this.channelText = effects[selectedEffect].publicName;
        }
    }
}
