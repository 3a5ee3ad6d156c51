using UnityEngine;

// Ice rune for Channeled/Auto casting ability

public class EDActorAIAbilityRuneKnightRune_Ice : EDActorAIEffectOnEvent 
{
	public override bool CustomValidate (EDActorBase target = null)
	{
		return actor.HasEffectByUID("rune-ice");
	}
}
