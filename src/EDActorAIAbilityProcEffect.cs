/*
 * Spawns each configured effect prefab on the target; each effect that spawns is added and, when
 * usageName is set, announced.
 */
using UnityEngine;

public class EDActorAIAbilityProcEffect : EDActorAIAbilityProc 
{
	public EDActorEffectPrefab[] effects;

	public override void Execute (EDActorBase Target)
	{
		foreach(EDActorEffectPrefab effectPrefab in effects)
		{
			EDActorEffect effect = effectPrefab.SpawnEffect(Target, actor);
			if (effect != null) 
			{
				Target.AddEffect(effect);
				if (usageName != null) Target.Game.ActionText(Target, actionTextType, usageName);
			}
		}
	}
}
