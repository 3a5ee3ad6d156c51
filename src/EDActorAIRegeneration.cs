/*
 * While health is below full, each Progress heals the actor by healModP, enters cooldown, shows
 * the external visual and action text, and calls PopulateCircle at the collider's centre when an
 * EffectPopulate component exists.
 */
using UnityEngine;

public class EDActorAIRegeneration : EDActorAI
{
	
	public float healModP = 5.0f;
	
	private EffectPopulate populate;




	// Constructor
	void Awake () { Init(); }
	void Update () { Progress(); }




	// Interface
	public void Init()
	{
		base.Init();
		populate = GetComponent<EffectPopulate>();
	}
	
	public override bool Progress()
	{
		if(base.Progress() == false)
			return false;

		actor.Heal(healModP, actor);
		EndAndSetCoolDown();
		DisplayExternalVisual();
		ActionTextAnnounce();
		// populate is read once in Init, so the effect is optional per prefab.
		if(populate != null)
		{
			populate.PopulateCircle(10, 1f, actor.GetComponent<Collider2D>().bounds.center);
		}
		return true;
	}
	
	public override bool Ready()
	{
		return (actor.StatHealthPercentage() < 1.0f);
	}
}
