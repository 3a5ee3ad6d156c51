/*
 * Adds to the actor's damage and Attack stat one point per five mana the game holds, through two
 * handlers registered once in Init; Update is empty.
 */
using UnityEngine;

/* Archmage, ClassAbility, Magic damage based on mana gems in possession */
public class EDActorAIAbilityArchmageBoost : EDActorAI 
{
	public float atkMod = 1;

	void Awake () 
	{
		Init ();
	}
	
	void Update () 
	{
	}

	new public void Init()
	{
		base.Init();
		actor.beforeGiveDamage += delegate(object Sender, EDActorDamageEvent e) {
			// With statMana 12, Mathf.Round(2.4) gives 2, whose damage value is then scaled by
			// atkMod.
			e.damage += atkMod * actor.StatDamageFromValue(Mathf.Round(actor.Game.statMana / 5f));
		};
		actor.onCalculateStatMod += delegate(object sender, EDActorStatEvent e) {
			if (e.stat == ED_STAT_TYPES.Attack) e.value += Mathf.Round(actor.Game.statMana / 5f);
		};
	}
	
}
