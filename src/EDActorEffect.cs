/*
 * Data-driven status effects for actors. EDActorEffectProcConfig rolls a chance once and asks each
 * EDActorEffectPrefab to build the matching EDActorEffect subclass. Each new effect is bound to
 * its target with Set, given any visual and tint, and passed to the actor's AddEffect. Subclasses
 * do their work in Activate and undo it in Deactivate, mostly by raising and lowering counters or
 * stat modifiers on the actor, so overlapping effects stack and unwind in pairs. EDActorFloorLink
 * keeps an actor registered with the floor it was last linked to.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EDActorEffectProcConfig {
	public ED_CHANCE chance;
	public ED_PROC_TARGETS targetType;
	public EDActorEffectPrefab[] effects;
	
	/// <summary>
	/// With Self targeting, effects land on SourceActor instead of toActor, so a Self proc needs a
	/// source. One roll decides all effects together, and the return value tells whether it hit.
	/// </summary>
	public bool ValidateAndApply (EDActorBase toActor, EDActorBase SourceActor = null) {
		EDActorBase Target = toActor;
		if (targetType == ED_PROC_TARGETS.Self) {
			Target = SourceActor;
		}
		if (Random.Range (0f, 1f) < EDResolve.ResolveGenericChance(chance)) {
			foreach (EDActorEffectPrefab effect in effects) {
				Target.AddEffect(effect.SpawnEffect(Target, SourceActor));
			}
			return true;
		}
		return false;
	}
}

[System.Serializable]
public class EDEffectVisualConfig {
	public GameObject prefab;
	public float duration;
	public Vector3 offset;
	public Vector2 anchor;
	public ED_SPACE space;
}

[System.Serializable]
public class EDActorTintConfig {
	public ED_ACTOR_EFFECT_TINTS tint;
	public float duration;
}

[System.Serializable]
public class EDTeleportEffectConfig {
	public ED_DIRECTION direction;
	public ED_FLOOR_THEMES toTheme;
	public bool random;
	public bool firstMatch;
	/// <summary>
	/// A value of -1 means no limit on how many floors are scanned.
	/// </summary>
	public int maxAmount = -1;
}

[System.Serializable]
public class EDActorEffectPrefab {
	public string uid;
	public string publicName;
	public ED_ACTOR_EFFECTS effectType;
	public float duration;
	public ED_STAT_TYPES statType;
	public float amount;
	public GameObject visual;
	public float visualDuration;
	public Vector3 visualOffset;
	public Vector2 visualAnchor;
	public ED_SPACE visualSpace;
	public ED_GATHER_RESOURCE resourceType;
	public EDTeleportEffectConfig teleport;
	public EDActorTintConfig tintActor;
	public GameObject relatedActorPrefab;
	
	/// <summary>
	/// Maps effectType to a subclass and passes only the fields that subclass uses. A type with no
	/// case yields null, and then no uid, timer, visual or tint is applied.
	/// </summary>
	public EDActorEffect SpawnEffect (EDActorBase Target, EDActorBase sourceActor = null) {
		EDActorEffect newEffect = null;
		switch (effectType) {
		case ED_ACTOR_EFFECTS.OnFire:
			newEffect = new EDActorEffectOnFire();
			break;
		case ED_ACTOR_EFFECTS.Feared:
			newEffect = new EDActorEffectFeared();
			break;
		case ED_ACTOR_EFFECTS.DamageOverTimeBleed:
		case ED_ACTOR_EFFECTS.DamageOverTimePoison:
			newEffect = new EDActorEffectDOT(effectType, amount);
			break;
		case ED_ACTOR_EFFECTS.MindControl:
			newEffect = new EDActorEffectMindControl();
			break;
		case ED_ACTOR_EFFECTS.StatModification:
			newEffect = new EDActorEffectStatMod(statType, amount);
			break;
		case ED_ACTOR_EFFECTS.Grow:
			newEffect = new EDActorEffectGrow(amount);
			break;
		case ED_ACTOR_EFFECTS.Stun:
			newEffect = new EDActorEffectStun();
			break;
		case ED_ACTOR_EFFECTS.GainResource:
			newEffect = new EDActorEffectGainResource(resourceType, amount);
			break;
		case ED_ACTOR_EFFECTS.Death:
			newEffect = new EDActorEffectDeath();
			break;
		case ED_ACTOR_EFFECTS.Stealth:
			newEffect = new EDActorEffectStealth();
			break;
		case ED_ACTOR_EFFECTS.Teleport:
			newEffect = new EDActorEffectTeleport(teleport);
			break;
		case ED_ACTOR_EFFECTS.Knockback:
			newEffect = new EDActorEffectKnockback(amount);
			break;
		case ED_ACTOR_EFFECTS.Possessed:
			newEffect = new EDActorEffectPossessed(relatedActorPrefab);
			break;
		case ED_ACTOR_EFFECTS.ModIncomingDamage:
			newEffect = new EDActorEffectModIncomingDamage(amount);
			break;
		case ED_ACTOR_EFFECTS.ModOutgoingDamage:
			newEffect = new EDActorEffectModOutgoingDamage(amount);
			break;
		case ED_ACTOR_EFFECTS.Heal:
			newEffect = new EDActorEffectHeal(amount);
			break;
		}
		if (newEffect != null) {
			newEffect.uid = uid;
			// Set must run before SetVisual, which reads the Actor and duration that Set stores.
			newEffect.Set (Target, duration, sourceActor);
			if (visual != null) {
				newEffect.SetVisual (visual, visualAnchor, visualOffset, visualDuration, visualSpace);
			}
			// The tint starts on the target here, as soon as the effect is built.
			if (tintActor != null && tintActor.duration > 0) {
				Target.Game.EffectTintActor(Target, tintActor.tint, tintActor.duration);
			}
		}
		return newEffect;
	}
}

/// <summary>
/// The base effect holds the target, an absolute end time and the source's level captured at
/// creation. It also keeps the visual parameters so a subclass can show the same visual again.
/// </summary>
public class EDActorEffect {
	[HideInInspector]
	public EDActorBase Actor;
	[HideInInspector]
	public EDActorBase SourceActor;
	[HideInInspector]
	public float activeUntil;
	public float duration;
	public int sourceActorLevel;
	public float amount;
	public ED_STAT_TYPES statType;
	public ED_GATHER_RESOURCE resourceType;
	public EDGameEntity Visual;
	public EDGameEntity SecondVisual;
	public GameObject visual;
	public float visualDuration;
	public Vector3 visualOffset;
	public Vector2 visualAnchor;
	public ED_SPACE visualSpace;
	public string uid;
	
	public void Set (EDActorBase actor, float dur, EDActorBase sourceActor = null) {
		Actor = actor;
		// Effects end at a fixed game time. For example, dur 4 at Time.time 10 gives activeUntil
		// 14.
		activeUntil = Time.time + dur;
		SourceActor = sourceActor;
		duration = dur;
		if (SourceActor != null) {
			sourceActorLevel = SourceActor.StatLevel();
		} else {
			// Without a source, level 1 is used, which leaves level-scaled amounts unchanged.
			sourceActorLevel = 1;
		}
	}
	
	public void SetVisual (GameObject vis, Vector3 anchor, Vector3 pos, float effectDuration = 0, ED_SPACE space = ED_SPACE.Local) {
		if (Visual == null) {
			// When the visual lasts exactly as long as the effect, -1 is passed instead of its
			// duration; otherwise the visual's own duration is used. Only the first call creates a
			// visual.
			Visual = Actor.ShowCustomEffectVisual(vis, anchor, pos, (effectDuration == duration) ? -1 : effectDuration, space == ED_SPACE.Local);
			visual = vis;
			visualAnchor = anchor;
			visualOffset = pos;
			// The parameters are stored so a later SetSecondVisual can reuse them, as the teleport
			// effect does.
			visualDuration = effectDuration;
			visualSpace = space;
		}
	}
	
	public void SetSecondVisual (GameObject vis, Vector3 anchor, Vector3 pos, float effectDuration = 0, ED_SPACE space = ED_SPACE.Local) {
		if (SecondVisual == null) {
			SecondVisual = Actor.ShowCustomEffectVisual(vis, anchor, pos, (effectDuration == duration) ? -1 : effectDuration, space == ED_SPACE.Local);
		}
	}
	
	public void ClearVisual () {
		if (Visual != null) {
			Object.Destroy(Visual.gameObject);
			Visual = null;
		}
	}
	
	public bool Active () {
		// Expiry here is only a time check; nothing in this class calls Activate or Deactivate.
		return Time.time < activeUntil;
	}
	public float RemainingTime () {
		if (!Active()) {
			return 0f;
		}
		return activeUntil - Time.time;
	}
	
	/// <summary>
	/// Cancel makes the next Active check fail by setting the end time to now. ResetTimer restarts
	/// the full duration from now.
	/// </summary>
	public void Cancel () {
		activeUntil = Time.time;
	}
	
	public void ResetTimer () {
		activeUntil = Time.time + duration;
	}
	
	public virtual void Activate () {
	}
	
	public virtual void Deactivate () {
	}
	
	public virtual ED_ACTOR_EFFECTS GetEffectType () {
		return ED_ACTOR_EFFECTS.None;
	}
}

public class EDActorEffectGainResource : EDActorEffect {
	public EDActorEffectGainResource(ED_GATHER_RESOURCE r, float a)
	{
		resourceType = r;
		amount = a;
	}
		
	public override void Activate ()
	{
		// Gold and the action text use the amount rounded to an int, so 2.6 gives 3, while mana
		// receives the raw float. Health goes to the dungeon master, not to Actor.
		if (resourceType == ED_GATHER_RESOURCE.Gold) {
			Actor.Game.IncreaseStatGold(Mathf.RoundToInt(amount), true);
			Actor.Game.ActionText(Actor, ED_ACTION_TEXT.Gold, "+"+Mathf.RoundToInt(amount).ToString());
		}
		else if (resourceType == ED_GATHER_RESOURCE.Mana) {
			Actor.Game.IncreaseStatMana(amount);
			Actor.Game.ActionText(Actor, ED_ACTION_TEXT.Mana, "+"+Mathf.RoundToInt(amount).ToString());
		}
		else if (resourceType == ED_GATHER_RESOURCE.Health) {
			Actor.Game.DungeonMasterUnit().Heal(amount);
		}
	}
	
	public override ED_ACTOR_EFFECTS GetEffectType ()
	{
		return ED_ACTOR_EFFECTS.GainResource;
	}
}

/// <summary>
/// The fire, fear, stun and stealth effects only count up on Activate and down on Deactivate, so
/// two overlapping effects keep the state set until both have ended.
/// </summary>
public class EDActorEffectOnFire : EDActorEffect {
	public override void Activate () {
		Actor.state_on_fire++;
	}
	public override void Deactivate () {
		Actor.state_on_fire--;
	}
	public override ED_ACTOR_EFFECTS GetEffectType ()
	{
		return ED_ACTOR_EFFECTS.OnFire;
	}
}

public class EDActorEffectFeared : EDActorEffect {
	public override void Activate () {
		Actor.state_feared++;
	}
	public override void Deactivate () {
		Actor.state_feared--;
	}
	public override ED_ACTOR_EFFECTS GetEffectType ()
	{
		return ED_ACTOR_EFFECTS.Feared;
	}
}

public class EDActorEffectStun : EDActorEffect {
	public override void Activate () {
		Actor.state_stunned++;
	}
	public override void Deactivate () {
		Actor.state_stunned--;
	}
	public override ED_ACTOR_EFFECTS GetEffectType ()
	{
		return ED_ACTOR_EFFECTS.Stun;
	}
}

public class EDActorEffectKnockback : EDActorEffect {
	public EDActorEffectKnockback (float a) {
		amount = a;
	}
	public override void Activate () {
		// Pushes the target away from the source: when the source is further right than the
		// target, the force becomes negative. This needs a SourceActor, and it stuns the actor
		// until Deactivate.
		if (SourceActor.Left () > Actor.Left()) {
			amount = -amount;
		}
		Actor.ApplyKnockbackForce(amount);
		Actor.state_stunned++;
	}
	public override void Deactivate () {
		Actor.state_stunned--;
	}
	public override ED_ACTOR_EFFECTS GetEffectType ()
	{
		return ED_ACTOR_EFFECTS.Knockback;
	}
}

public class EDActorEffectHeal : EDActorEffect {
	public EDActorEffectHeal (float a) {
		amount = a;
	}
	public override void Activate ()
	{
		Actor.Heal(amount);
	}
	public override ED_ACTOR_EFFECTS GetEffectType ()
	{
		return ED_ACTOR_EFFECTS.Heal;
	}
}


public class EDActorEffectTeleport : EDActorEffect {
	
	EDTeleportEffectConfig config;
	
	public EDActorEffectTeleport(EDTeleportEffectConfig teleport) {
		config = teleport;
	}
	
	public override void Activate ()
	{
		if (config == null) {
			return;
		}
		int teleportPos = Actor.CurrentFloor().level;
		int scanAmount = 0;
		int i;
		EDFloor scanFloor;
		EDFloor useFloor = Actor.CurrentFloor();
		List<EDFloor> foundFloors = new List<EDFloor>();
		
		// Only the Up direction gathers candidates, walking PrevFloor one floor at a time from the
		// actor's floor. Any other direction leaves the list empty, and nothing happens.
		if (config.direction == ED_DIRECTION.Up) {
			while (useFloor != null) {
				useFloor = Actor.Game.PrevFloor(useFloor, true);
				if (useFloor == null) {
					break;
				}
				scanAmount+=1;
				// maxAmount counts floors stepped over, whether they match or not. With maxAmount
				// 2, only the two floors above are considered.
				if (config.maxAmount > -1 && scanAmount > config.maxAmount) {
					break;
				}
				// Check for Criteria
				if (config.toTheme != ED_FLOOR_THEMES.Default && useFloor.theme != config.toTheme) {
					continue;
				}
				if (useFloor != null) {
					foundFloors.Add(useFloor);
				}
			}
		}

		if (foundFloors.Count == 0) {
			return;
		}
		
		// Candidates are ordered nearest first: random picks any of them, firstMatch picks the
		// nearest, and otherwise the furthest one found is used.
		if (config.random) {
			i = Random.Range (0, foundFloors.Count);
			scanFloor = foundFloors[i];
		} else {
			if (config.firstMatch) {
				scanFloor = foundFloors[0];
			} else {
				scanFloor = foundFloors[foundFloors.Count-1];
			}
		}
		if (scanFloor != null) {
			Actor.MoveToFloor(scanFloor);
			// The second visual reuses the stored parameters, so the effect shows again on the
			// actor after the move.
			SetSecondVisual (visual, visualAnchor, visualOffset, visualDuration, visualSpace);
		}
	}
	
	public override ED_ACTOR_EFFECTS GetEffectType ()
	{
		return ED_ACTOR_EFFECTS.Teleport;
	}
}

public class EDActorEffectMindControl : EDActorEffect {

	public override void Activate () {
		Actor.state_mindcontrolled++;
		// Switches the actor to its enemy group. A mind-controlled boss gets a home at its current
		// floor and region, which is dropped again when control ends.
		Actor.OverrideGroup(Actor.EnemyGroup());
		if (Actor.type == ED_UNIT_TYPES.Boss) {
			Actor.Home = new EDActorHome(Actor.CurrentFloor(), Actor.CurrentRegion());
		}
	}
	public override void Deactivate () {
		Actor.state_mindcontrolled--;
		// The group is restored only when the last overlapping mind control ends.
		if (Actor.state_mindcontrolled <= 0) {
			Actor.RestoreGroup();
			if (Actor.type == ED_UNIT_TYPES.Boss) {
				Actor.Home = null;
			}
		}
	}
	public override ED_ACTOR_EFFECTS GetEffectType ()
	{
		return ED_ACTOR_EFFECTS.MindControl;
	}
}

public class EDActorEffectPossessed : EDActorEffect {
	
	public GameObject spawnActor;
	
	public EDActorEffectPossessed (GameObject actorPrefab) {
		spawnActor = actorPrefab;
	}
	
	public override void Activate()
	{
		Actor.Game.ActionText(Actor, ED_ACTION_TEXT.EffectNegative, "Possessed");
		// register callback
		Actor.beforeDeath +=new EDActorDeathEventHandler(Hook_BeforeDeath);
	}
	
	public override void Deactivate ()
	{
		// Removing a new delegate for the same method on this instance detaches the handler added
		// in Activate, because delegates compare by target and method.
		Actor.beforeDeath -=new EDActorDeathEventHandler(Hook_BeforeDeath);
	}
	
	public override ED_ACTOR_EFFECTS GetEffectType ()
	{
		return ED_ACTOR_EFFECTS.Possessed;
	}
	
	public void Hook_BeforeDeath (System.Object sender, EDActorDeathEvent e) 
	{
		// Before the actor dies, spawns the configured prefab on its floor at its x position,
		// turns on its AI and gives it the dead actor's level. It then forces a gib death.
		EDActorBase newActor = e.Actor.Game.SpawnActor(spawnActor, e.Actor.CurrentFloor(), new Vector2(e.Actor.X(), 0f));
		newActor.EnableAI();
		newActor.statModLevel = e.Actor.StatLevel();
		newActor.Game.ActionText(newActor, ED_ACTION_TEXT.EffectPositive, "Demonic Invasion");
		e.forceGib = true;
	}
}


public class EDActorEffectGrow : EDActorEffect {
	public EDActorEffectGrow (float a) {
		amount = a;
	}
	
	public override void Activate ()
	{
		// Scale is multiplied on Activate and divided on Deactivate, so amount 2 doubles the size
		// and then halves it back.
		Actor.transform.localScale *= amount;
	}
	public override void Deactivate ()
	{
		Actor.transform.localScale /= amount;
	}
	public override ED_ACTOR_EFFECTS GetEffectType ()
	{
		return ED_ACTOR_EFFECTS.Grow;
	}
}

public class EDActorEffectStealth : EDActorEffect {
	public override void Activate () {
		Actor.state_stealthed++;
	}
	public override void Deactivate () {
		Actor.state_stealthed--;
	}
	public override ED_ACTOR_EFFECTS GetEffectType ()
	{
		return ED_ACTOR_EFFECTS.Stealth;
	}
}


public class EDActorEffectDeath : EDActorEffect {
	public override void Activate () {
		// Kills the actor as soon as the effect is activated; there is nothing to undo.
		Actor.Death(ED_ACTOR_DEATH_SOURCES.Actor);
	}
	public override ED_ACTOR_EFFECTS GetEffectType ()
	{
		return ED_ACTOR_EFFECTS.Death;
	}
}

public class EDActorEffectModIncomingDamage : EDActorEffect {
	public EDActorEffectModIncomingDamage (float a) {
		amount = a;
	}
	public override void Activate () {
		Actor.beforeDamage += new EDActorDamageEventHandler(Hook_Damage);
	}
	public override void Deactivate () {
		Actor.beforeDamage -= new EDActorDamageEventHandler(Hook_Damage);
	}
	public override ED_ACTOR_EFFECTS GetEffectType ()
	{
		return ED_ACTOR_EFFECTS.ModIncomingDamage;
	}
	// Event Hook
	public void Hook_Damage (System.Object sender, EDActorDamageEvent e) {
		// Multiplies the damage the actor takes before it is applied. For example, amount 0.5
		// halves a 10-damage hit to 5, and overlapping effects multiply together.
		e.damage *= amount;
	}
}

public class EDActorEffectModOutgoingDamage : EDActorEffect {
	public EDActorEffectModOutgoingDamage (float a) {
		amount = a;
	}
	public override void Activate () {
		Actor.beforeGiveDamage += new EDActorDamageEventHandler(Hook_Damage);
	}
	public override void Deactivate () {
		Actor.beforeGiveDamage -= new EDActorDamageEventHandler(Hook_Damage);
	}
	public override ED_ACTOR_EFFECTS GetEffectType ()
	{
		return ED_ACTOR_EFFECTS.ModOutgoingDamage;
	}
	// Event Hook
	public void Hook_Damage (System.Object sender, EDActorDamageEvent e) {
		// Applies the same scaling to damage the actor deals.
		e.damage *= amount;
	}
}

public class EDActorEffectDOT : EDActorEffect {
	
	public ED_ACTOR_EFFECTS causeType;
	
	
	public EDActorEffectDOT (ED_ACTOR_EFFECTS effectType, float a) {
		causeType = effectType;
		amount = a;
	}
	
	public override void Activate ()
	{
		// Scales by the source level captured in Set. Deactivate subtracts the scaled value, so
		// amount 2 from a level-3 source adds 6 and later removes 6. The bleeding or poisoned
		// counter records the cause.
		amount *= sourceActorLevel;
		Actor.state_damage_over_time += amount;
		if (causeType == ED_ACTOR_EFFECTS.DamageOverTimeBleed) {
			Actor.state_bleeding++;
		} else if (causeType == ED_ACTOR_EFFECTS.DamageOverTimePoison) {
			Actor.state_poisoned++;
		}
	}
	
	public override void Deactivate ()
	{
		Actor.state_damage_over_time -= amount;
		if (causeType == ED_ACTOR_EFFECTS.DamageOverTimeBleed) {
			Actor.state_bleeding--;
		} else if (causeType == ED_ACTOR_EFFECTS.DamageOverTimePoison) {
			Actor.state_poisoned--;
		}
	}
	
	public override ED_ACTOR_EFFECTS GetEffectType ()
	{
		return causeType;
	}
}

public class EDActorEffectStatMod : EDActorEffect {
	public EDActorEffectStatMod(ED_STAT_TYPES sT, float a) {
		statType = sT;
		amount = a;
	}
	
	public override void Activate () {
		switch (statType) {
		case ED_STAT_TYPES.Attack:
			Actor.statModAttack += amount;
			break;
		case ED_STAT_TYPES.Speed:
			Actor.statModSpeed += amount;
			break;
		case ED_STAT_TYPES.Capacity:
			// Capacity is an int, so the amount is truncated: 1.7 adds 1, and Deactivate removes
			// the same 1.
			Actor.statModCapacity += (int)amount;
			break;
		case ED_STAT_TYPES.Health:
			Actor.statModHealth += amount;
			break;
		case ED_STAT_TYPES.Range:
			// Range only applies to ranged attackers.
			if (Actor.type == ED_UNIT_TYPES.AttackerRange) {
				Actor.statModRange += amount;
			}
			break;		
		// Immunity stats are counters too, raised once per effect whatever the amount.
		case ED_STAT_TYPES.ImmunityFear:
			Actor.state_immune_feared++;
			break;
		case ED_STAT_TYPES.ImmunityFire:
			Actor.state_immune_on_fire++;
			break;
		case ED_STAT_TYPES.ImmunityStun:
			Actor.state_immune_stun++;
			break;
		}
	}
	
	public override void Deactivate () {
		switch (statType) {
		case ED_STAT_TYPES.Attack:
			Actor.statModAttack -= amount;
			break;
		case ED_STAT_TYPES.Speed:
			Actor.statModSpeed -= amount;
			break;
		case ED_STAT_TYPES.Capacity:
			Actor.statModCapacity -= (int)amount;
			break;
		case ED_STAT_TYPES.Health:
			Actor.statModHealth -= amount;
			break;
		case ED_STAT_TYPES.Range:
			if (Actor.type == ED_UNIT_TYPES.AttackerRange) {
				Actor.statModRange -= amount;
			}
			break;		
		case ED_STAT_TYPES.ImmunityFear:
			Actor.state_immune_feared--;
			break;		
		case ED_STAT_TYPES.ImmunityFire:
			Actor.state_immune_on_fire--;
			break;		
		case ED_STAT_TYPES.ImmunityStun:
			Actor.state_immune_stun--;
			break;
		}
	}
	
	public override ED_ACTOR_EFFECTS GetEffectType ()
	{
		return ED_ACTOR_EFFECTS.StatModification;
	}
}

/// <summary>
/// Records which floor an actor belongs to and keeps that floor's actor list in step. Link first
/// removes the actor from any previous floor, and destroying this component removes it from the
/// current one.
/// </summary>
public class EDActorFloorLink : MonoBehaviour {
	private EDActorBase Actor;
	private EDFloor Floor;
	
	void Start () {
		
	}
	
	void OnDestroy () {
		Clear ();
	}
	
	public EDFloor GetFloor () {
		return Floor;
	}
	
	public EDActorBase GetActor () {
		return Actor;
	}
	
	public void Clear () {
		if (Floor != null && Actor != null) {
			Floor.RemoveActor(Actor);
		}
	}
	
	public void Link(EDFloor F, EDActorBase A) {
		Clear();
		Floor = F;
		Actor = A;
		Floor.AddActor(A);
	}
}
