using UnityEngine;

// A spell of the player's spell book, carried by every spell prefab. Given its target it acts on it at once
// (damage, heal, actor effects), or for FloorProjectile fires a projectile across the floor.
public class EDPlayerSpellBase : MonoBehaviour {
	public string name;
	public string description;
	public Sprite iconSprite;
	public int manaCost;
	public int crystalCost;
	public float cooldown;

	public ED_PLAYER_SPELL_TARGET_TYPES targetType;
	public ED_ACTOR_GROUPS targetGroup;
	public bool includeDead;
	public bool allowTargetBoss;

	public float damage;
	public float heal; // fraction of the target's max health
	public EDActorEffectPrefab[] effects;
	public EDProjectileConfig projectile;

	public event EDPlayerSpellEventHandler onActivate;

	public void SetTarget (EDFloor floor) {
		if (targetType == ED_PLAYER_SPELL_TARGET_TYPES.FloorProjectile) {
			EDProjectileBase p = (Instantiate(projectile.projectile) as GameObject).GetComponent<EDProjectileBase>();
			p.shakeSourceActor = projectile.shakeOnFire;
			p.piercing = projectile.piercing;
			// The projectile hits every group but its owner's: the owner is the other side of targetGroup.
			ED_ACTOR_GROUPS owner = targetGroup == ED_ACTOR_GROUPS.Heroes ? ED_ACTOR_GROUPS.Dungeon : (targetGroup == ED_ACTOR_GROUPS.Dungeon ? ED_ACTOR_GROUPS.Heroes : ED_ACTOR_GROUPS.Both);
			p.onConnect += (object sender, EDActorEvent e) => {
				Apply(e.Actor, false);
			};
			p.Set(new Vector2(floor.dimensions.x + floor.dimensions.width + projectile.offset.x, projectile.offset.y), ED_DIRECTION.Left, projectile.speed, floor, owner, damage * projectile.damageMod, ED_ACTOR_DEATH_SOURCES.Spell, null, projectile.strikeThrough, projectile.delay);
			p.damageType = ED_DAMAGE_TYPE.Magic;
		} else {
			foreach (EDActorBase actor in floor.GetAllActorsOfGroupInRange(targetGroup, floor.dimensions.x + floor.dimensions.width / 2f, floor.dimensions.width / 2f, false, null, includeDead)) {
				Apply(actor, true);
			}
		}
		Activate();
	}

	public void SetTarget (EDActorBase actor) {
		Apply(actor, true);
		Activate();
	}

	private void Apply (EDActorBase actor, bool withDamage) {
		foreach (EDActorEffectPrefab effect in effects) {
			actor.AddEffect(effect.SpawnEffect(actor));
		}
		if (heal > 0) {
			actor.Heal(heal);
		}
		if (withDamage && damage > 0) {
			actor.DealDamage(damage, ED_ACTOR_DEATH_SOURCES.Spell, null, ED_DAMAGE_TYPE.Magic);
		}
	}

	// The cast slot shows busy for the cooldown, then ready again.
	private void Activate () {
		OnActivate(new EDPlayerSpellEvent(this, cooldown));
		if (cooldown > 0) {
			Invoke("Ready", cooldown);
		}
	}

	private void Ready () {
		OnActivate(new EDPlayerSpellEvent(this, 0));
	}

	public void OnActivate (EDPlayerSpellEvent e) {
		if (onActivate != null) onActivate(this, e);
	}
}
