/*
 * Flies a projectile horizontally along a floor after a launch delay, hitting actors of actorGroup
 * within hitRange of its x position. Set must be called before it moves. Update waits until
 * launchAt, then steps the projectile each frame and destroys it once it leaves the manager's left
 * and right bounds plus a margin of one. Each hit raises the target's projectile-hit event, which
 * can cancel or reflect the shot; otherwise the hit deals damage and raises onConnect.
 */
using UnityEngine;
using System.Collections.Generic;

public class EDProjectileBase : EDGameVisualEntity {

	public ED_DIRECTION direction = ED_DIRECTION.Right;
	public ED_ACTOR_GROUPS actorGroup;
	public ED_DAMAGE_TYPE damageType = ED_DAMAGE_TYPE.Ranged;
	public bool piercing = false;
	public bool shakeSourceActor = false;
	public float strikeThroughMod = 1f;
	public float hitRange = 0.3f;

	public event EDActorGenericEventHandler onConnect;

	private float speed;
	private EDFloor Floor;
	private float damage;
	private ED_ACTOR_DEATH_SOURCES source;
	private EDActorBase SourceActor;
	private int strikeThrough;
	private float launchAt;
	private bool flying = false;
	/// <summary>
	/// Actors already damaged; Update skips them, so each one takes damage from this shot once.
	/// </summary>
	private List<EDActorBase> struck = new List<EDActorBase>();
	private WombatManager manager;

	void Awake () {
		manager = Camera.main.GetComponent<WombatManager>();
	}

	public void Set(Vector2 position, ED_DIRECTION dir, float speed, EDFloor floor, ED_ACTOR_GROUPS group, float damage, ED_ACTOR_DEATH_SOURCES source, EDActorBase sourceActor, int strikeThrough, float delay) {
		this.speed = speed;
		this.Floor = floor;
		this.actorGroup = group;
		this.damage = damage;
		this.source = source;
		this.SourceActor = sourceActor;
		this.strikeThrough = strikeThrough;
		SetSmartVisual(0);
		if (CurrentVisual == null) {
			CurrentVisual = gameObject;
		}
		SetParent(floor.gameObject);
		Move(position.x, position.y, -4f);
		direction = dir;
		Flip(dir);
		launchAt = Time.time + delay;
		flying = true;
	}

	void Update () {
		if (!flying || Time.time < launchAt) {
			return;
		}
		// The flag is cleared, so the source shakes only once, on the first moving frame.
		if (shakeSourceActor) {
			shakeSourceActor = false;
			if (SourceActor != null) {
				SourceActor.Game.EffectShakeActor(SourceActor);
			}
		}
		MoveRelative((direction == ED_DIRECTION.Left ? -speed : speed) * Time.deltaTime, 0);
		float x = transform.localPosition.x;
		if (x < manager.left - 1f || x > manager.right + 1f) {
			Destroy(gameObject);
			return;
		}
		foreach (EDActorBase A in Floor.GetAllActorsOfGroupInRange(actorGroup, x, hitRange, true)) {
			if (struck.Contains(A)) {
				continue;
			}
			if (Hit(A)) {
				return;
			}
		}
	}

	// Hit - raises the target's projectile hit, then damages it; true when the projectile is spent, stopped or turned
	private bool Hit(EDActorBase A) {
		EDActorProjectileHitEvent e = new EDActorProjectileHitEvent(A, this, SourceActor);
		A.OnProjectileHit(e);
		if (e.canceled) {
			flying = false;
			// A canceled shot stops moving and is removed one second later.
			Destroy(gameObject, 1f);
			return true;
		}
		if (e.reflected) {
			// A reflecting actor becomes the source for later damage and aggression.
			SourceActor = A;
			return true;
		}
		A.DealDamage(damage, source, SourceActor, damageType);
		if (SourceActor != null) {
			A.rangedAggressor = SourceActor;
		}
		struck.Add(A);
		// Each hit scales the damage for the next one: with strikeThroughMod 0.5, damage goes 10,
		// then 5, then 2.5.
		damage *= strikeThroughMod;
		if (onConnect != null) {
			onConnect(this, new EDActorEvent(A, SourceActor));
		}
		// A non-piercing shot stops after strikeThrough hits, so strikeThrough 2 ends it on the
		// second hit. A piercing shot never stops here.
		if (!piercing && struck.Count >= strikeThrough) {
			flying = false;
			Destroy(gameObject);
			return true;
		}
		return false;
	}
}
