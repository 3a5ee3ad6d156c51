/*
 * Fills a hero info panel with a portrait chosen by tier, the name, type and level, and the four
 * base stats. A modifier label appears beside a stat only when that stat's label is active and the
 * hero's modifier is non-zero. For health, the modifier must be positive.
 */
using UnityEngine;

public class EDUIHeroInfoPanel : WombatElement
{
	public GameObject[] portraits;
	
	private WombatLabel labelName;
	private WombatLabel labelType;
	private WombatLabel labelLevel;
	private WombatLabel labelInfo;
	
	private WombatLabel labelStatHealth;
	private WombatLabel labelStatAttack;
	private WombatLabel labelStatRange;
	private WombatLabel labelStatSpeed;
	
	private WombatLabel labelModHealth;
	private WombatLabel labelModAttack;
	private WombatLabel labelModRange;
	private WombatLabel labelModSpeed;
	
	// Use this for initialization
	void Start ()
	{
		Init();
	}
	
	void Awake ()
	{
		Setup();
	}
	public void Setup()
	{
		base.Setup();
		
		labelName = FindChild<WombatLabel>("label-name");
		labelType = FindChild<WombatLabel>("label-type");
		labelLevel = FindChild<WombatLabel>("label-level");
		labelInfo = FindChild<WombatLabel>("label-info");
		
		labelStatHealth = FindChild<WombatLabel>("label-health");
		labelStatAttack = FindChild<WombatLabel>("label-attack");
		labelStatRange = FindChild<WombatLabel>("label-range");
		labelStatSpeed = FindChild<WombatLabel>("label-speed");
		
		labelModHealth = FindChild<WombatLabel>("label-mod-health");
		labelModAttack = FindChild<WombatLabel>("label-mod-attack");
		labelModRange = FindChild<WombatLabel>("label-mod-range");
		labelModSpeed = FindChild<WombatLabel>("label-mod-speed");
	}
	public void Set(EDActorHero actor)
	{
		// Portraits are indexed by tier starting at 1, so tier 1 uses the first entry and the
		// array needs one entry per tier.
		GameObject portrait = (Instantiate(portraits[actor.tier-1]) as GameObject);
		portrait.transform.parent = this.transform;
		portrait.transform.localScale = new Vector3(1.75f, 1.75f, 1f);
		portrait.transform.localPosition = new Vector3(-3.7f, 5.3f, -0.1f);
		
		labelName.SetText(actor.name);
		labelType.SetText(EDResolve.ResolveHeroType(actor.heroType));
		labelLevel.SetText("Level " + actor.StatLevel());
		
		labelStatAttack.SetText(Mathf.RoundToInt(actor.statBaseAttack));
		labelStatSpeed.SetText(Mathf.RoundToInt(actor.StatDisplaySpeed()));
		labelStatHealth.SetText(Mathf.RoundToInt(actor.statBaseHealth));
		labelStatRange.SetText(Mathf.RoundToInt(actor.statBaseRange));
		
		// All modifier labels start closed; the checks below reopen only those that apply.
		labelModAttack.Close();
		labelModHealth.Close();
		labelModRange.Close();
		labelModSpeed.Close();
		
		float attack = actor.StatCalcModifier(ED_STAT_TYPES.Attack);
		float health = actor.StatCalcModifier(ED_STAT_TYPES.Health);
		float speed = actor.StatCalcModifier(ED_STAT_TYPES.Speed);
		float range = actor.StatCalcModifier(ED_STAT_TYPES.Range);
		
		// A modifier is shown only next to a stat label that is active.
		if(attack != 0 && labelStatAttack.IsActive())
		{
			labelModAttack.Show();
			labelModAttack.SetText(attack, true);
		}
		// Health shows only a positive modifier, while the other stats show any non-zero one.
		if(health > 0 && labelStatHealth.IsActive())
		{
			labelModHealth.Show();
			labelModHealth.SetText(health, true);
		}
		if(speed != 0 && labelStatSpeed.IsActive())
		{
			labelModSpeed.Show();
			// The speed modifier goes through the same display conversion as the base speed before
			// it is shown.
			labelModSpeed.SetText(actor.StatDisplaySpeed(speed), true);
		}
		if(range != 0 && labelStatRange.IsActive())
		{
			labelModRange.Show();
			labelModRange.SetText(range, true);
		}
	}

}
