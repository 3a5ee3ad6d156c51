/*
 * Raises the actor's damage and Attack stat by one point per floor of floorTheme beyond the first,
 * capped at limit, through two handlers registered in Init.
 */
using UnityEngine;

/* Enforcer, ClassAbility, ContinuedAccelleration */
public class EDActorAIAbilityEnforcerPower : EDActorAI 
{
	public ED_FLOOR_THEMES floorTheme;
	public int limit = 0;
	public float mod = 1.0f;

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
			// With 4 floors of the theme and limit 2, Min(2, 3) gives 2, scaled by mod for damage.
			e.damage += actor.StatDamageFromValue(mod * Mathf.Min(limit, actor.Game.CountFloors(floorTheme) - 1));
		};
		actor.onCalculateStatMod += delegate(object sender, EDActorStatEvent e) {
			if (e.stat == ED_STAT_TYPES.Attack) e.value += Mathf.Min(limit, actor.Game.CountFloors(floorTheme) - 1);
		};
	}
}
