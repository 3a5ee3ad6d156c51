using UnityEngine;

/// <summary>
/// Channeled single-target strike that spawns a lightning prefab from just left of and above the
/// actor to the target. An impact visual is shown on the target when the lightning connects.
/// Execute does nothing for multi-target configurations.
/// </summary>
public class EDActorAIChanneledLightningStrike : EDActorAIChanneledAbility {
    public GameObject lightningStrikePrefab;
    public GameObject impactPrefab;
    public Vector3 impactOffset;
    public float impactDuration = 1;

    /// <summary>
    /// Empty hook that subclasses can override to adjust the lightning before it is started.
    /// </summary>
    public virtual void Extend(EDLightningBase lightning)
    {

    }

    public override void Execute()
    {
        if(IsSingleTarget())
        {
            EDActorBase Target = GetTarget();
            actor.Flip(actor.GetActorDirectionX(Target));

            EDLightningBase lightning = (Instantiate(lightningStrikePrefab) as GameObject).GetComponent<EDLightningBase>();
            lightning.targetActor = Target;

            // This runs before onConnect is attached and before Set, so changes made here are in
            // place when the bolt starts.
            Extend(lightning);

            lightning.onConnect += (s, e) =>
            {
                Target.ShowCustomEffectVisual(impactPrefab, Vector2.zero, impactOffset, impactDuration);
            };

            lightning.Set(new Vector3(actor.X() - .5f, actor.transform.position.y + 1, -10), new Vector3(Target.X(), Target.transform.position.y + 1, -10));

            
        }
    }
}
