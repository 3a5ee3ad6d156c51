/*
 * When the actor is about to deal damage to a target carrying the ancient-tomb-curse-atk effect,
 * the handler adds the damage derived from the actor's base attack. Update is empty, so this
 * handler attached in Init does all the work.
 */
using UnityEngine;

public class EDActorAIAbilityTombGuardian : EDActorAI {

    private void Awake()
    {
        Init();
    }

    private void Update()
    {

    }

    public void Init()
    {
        base.Init();
        actor.beforeGiveDamage += (object Sender, EDActorDamageEvent e) =>
        {
            if (e.Actor.HasEffectByUID("ancient-tomb-curse-atk"))
            {
                e.damage += actor.StatDamageFromValue(actor.statBaseAttack);
                Debug.Log("Dealing double damage to cursed target");
            }
        };
    }
}
