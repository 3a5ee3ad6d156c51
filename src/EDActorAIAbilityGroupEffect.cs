/*
 * Carries a required count, target group and effect prefabs; its Ready always returns false.
 */
using UnityEngine;

public class EDActorAIAbilityGroupEffect : EDActorAI
{
	public int othersRequired = 1;
	public ED_ACTOR_GROUPS targetGroup;
	public EDActorEffectPrefab[] effects;

	void Awake () 
	{
		Init ();
	}
	
	void Update () 
	{
		Progress();
	}

	public override bool Ready ()
	{
		return false;
	}
}
