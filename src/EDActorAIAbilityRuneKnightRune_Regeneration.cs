using UnityEngine;

// Regen rune - Heal a fraction of hp per interval. Passive effect

public class EDActorAIAbilityRuneKnightRune_Regeneration : MonoBehaviour 
{
	public float interval = 5;
	public float healAmount = 0.033f;
	float nextHealT;

	EDActorBase actor;
	
	void Awake () 
	{
		actor = GetComponent<EDActorBase>();
	}

	void Update () 
	{
		if (Time.time > nextHealT)
		{
			nextHealT = Time.time + interval;
			if (!actor.AtFullHealth() && actor.HasEffectByUID("rune-regeneration"))
			{
				actor.Heal(healAmount, actor);
			}
		}
	}
}
