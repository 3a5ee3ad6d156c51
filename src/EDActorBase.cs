using UnityEngine;
using System.Collections.Generic;

// event listener
public delegate void EDActorDeathEventHandler(object sender, EDActorDeathEvent e);
/// <summary>
/// Every handler gets the raising actor as sender; the event object carries the details.
/// </summary>
public delegate void EDActorDamageEventHandler(object sender, EDActorDamageEvent e);
public delegate void EDActorProjectileEventHandler(object sender, EDActorProjectileHitEvent e);
public delegate void EDActorUseSpecialEventHandler(object sender, EDActorEvent e);
public delegate void EDActorHealEventHandler(object sender, EDActorHealEvent e);
public delegate void EDActorGenericEventHandler(object sender, EDActorEvent e);
public delegate void EDActorInvasionEventHandler(object sender, EDActorMobileEvent e);
public delegate void EDActorGatherEventHandler(object sender, EDActorEvent e);
public delegate void EDActorDeliveryEventHandler(object sender, EDActorMobileEvent e);
public delegate void EDActorAIEventHandler(object sender, EDActorAIEvent e);
public delegate void EDActorStatEventHandler(object sender, EDActorStatEvent e);

// condition test
public delegate bool EDActorConditionDelegate(EDActorBase Actor);

/// <summary>
/// Per-actor MonoBehaviour. It expects a Collider2D for its size queries and an EDActorFloorLink
/// for floor movement, and it expects the main camera to carry a WombatManager. Stats such as
/// health and damage are computed on demand from level and base values rather than stored.
/// </summary>
public class EDActorBase : MonoBehaviour {
  public string uid;
  public float movementSpeed = 1.0f;
  public bool targetable = true;
  public bool detect_stealth = false;
  public bool track_contacts = false;
  public bool alwaysAggressive = false;
  public bool isCompanion = false;
  public float statBaseHealth = 10.0f;
  public float statBaseAttack = 1.0f;
  public float statBaseRange = 1.0f;
  public int statBaseCapacity = 1;
  public int statCost = 0;
  /// <summary>
  /// Holds damage taken as a negative offset from maximum health, so current health is max plus
  /// this value.
  /// </summary>
  public float statModHealth = 0;  // capped at 0
  public int statModLevel = 0;
  public float statModRange = 0;
  public int statModCapacity = 0;
  public float statModSpeed = 0;
  public float statModAttack = 0;
  /// <summary>
  /// -1 is the default; ResolveUnitType treats it as having no limit to display.
  /// </summary>
  public int statPerimiterLimit = -1;
  /// <summary>
  /// Each state_ counter is read only as "active while above zero" by the Is* and immunity checks
  /// below, so several sources can raise and lower one counter independently.
  /// </summary>
  public int state_on_fire = 0;
  public int state_stealthed = 0;
  public int state_feared = 0;
  public int state_stunned = 0;
  public int state_frozen = 0;
  /// <summary>
  /// While positive, ProgressEffects deals this amount once per second as Unknown-type damage.
  /// </summary>
  public float state_damage_over_time = 0.0f;
  public int state_bleeding = 0;
  public int state_poisoned = 0;
  public int state_mindcontrolled = 0;
  public int state_immune_on_fire = 0;
  public int state_immune_feared = 0;
  public int state_immune_frozen = 0;
  public int state_immune_bleeding = 0;
  public int state_immune_poisoned = 0;
  public int state_immune_mindcontrolled = 0;
  public int state_immune_stun = 0;
  public int state_immune_damage_magic = 0;
  public int state_immune_damage_melee = 0;
  public int state_immune_damage_range = 0;
  /// <summary>
  /// Signed horizontal push, capped at 2 upward, decayed each frame by ProgressKnockback.
  /// </summary>
  private float knockback_force = 0.0f;
  public GameObject healthBar;
  public GameObject externalDeathVisual;
  public Vector2 externalDeathVisualOffset;
  public GameObject externalDeathVisualGib;

  // events
  public event EDActorDeathEventHandler onDeath;
  /// <summary>
  /// Raised by BeforeDeath before the actor is marked dead, while its AI and floor link are still
  /// in place.
  /// </summary>
  public event EDActorDeathEventHandler beforeDeath;
  public event EDActorDeathEventHandler onKill;
  public event EDActorDeathEventHandler onOtherDeath;
  public event EDActorDamageEventHandler beforeDamage;
  public event EDActorDamageEventHandler onDamage;
  public event EDActorDamageEventHandler onGiveDamage;
  public event EDActorDamageEventHandler beforeGiveDamage;
  public event EDActorProjectileEventHandler onProjectileHit;
  public event EDActorUseSpecialEventHandler onUseSpecial;
  public event EDActorHealEventHandler beforeHeal;
  public event EDActorHealEventHandler onHeal;
  public event EDActorHealEventHandler onGiveHeal;
  public event EDActorGenericEventHandler onBreakStealth;
  public event EDActorInvasionEventHandler onInvasionEnterFloor;
  public event EDActorInvasionEventHandler onInvasionEnterFloorRegion;
  public event EDActorInvasionEventHandler onInvasionExitFloor;
  public event EDActorInvasionEventHandler onInvasionEnterTown;
  public event EDActorGatherEventHandler onGatherFinish;
  public event EDActorDeliveryEventHandler onDeliveryEnterFloor;
  public event EDActorDeliveryEventHandler onDeliveryEnterFloorRegion;
  public event EDActorDeliveryEventHandler onDeliveryExitFloor;
  public event EDActorDeliveryEventHandler onDeliveryExitTown;
  public event EDActorGenericEventHandler onDeliveryContact;
  public event EDActorGenericEventHandler onContact;
  public event EDActorGenericEventHandler onOtherEnterFloor;
  public event EDActorGenericEventHandler onSpawn;
  public event EDActorGenericEventHandler onTrapAvoid;
  public event EDActorGenericEventHandler onFallIntoPosition;
  public event EDActorGenericEventHandler onEnterFloor;
  public event EDActorAIEventHandler onAIStart;
  public event EDActorAIEventHandler onAIEnd;
  public event EDActorStatEventHandler onCalculateStatMod;
  /// <summary>
  /// Home floor and region that StatLevel, respawn and MoveTowardsHome rely on; null for actors
  /// without one.
  /// </summary>
  [HideInInspector] public EDActorHome Home;
  [HideInInspector] public List<EDActorAI> AIList;
  private int spawnId;
  /// <summary>
  /// Set of string flags keyed by id; GetExtra reports every key, including those set to false.
  /// </summary>
  private Dictionary<string, bool> Extra;
  public EDActorAI SelectedAI;
  public string name;
  public string info;
  public ED_UNIT_TYPES type;
  public ED_ACTOR_GROUPS group;
  public ED_ACTOR_GROUPS origGroup;
  public bool aiEnabled = false;
  /// <summary>
  /// Guards Death against running twice and makes MovementSpeed return 0.
  /// </summary>
  [HideInInspector] public bool dead = false;
  public bool instantDeath = false;
  public bool debug = false;
  public GameObject visual;
  /// <summary>
  /// Absolute Time.time at which ProgressEffects kills the actor; 0 means no delayed death is
  /// pending.
  /// </summary>
  public float killAtTime = 0.0f;
  public EDActorBase OwnedBy;
  [HideInInspector] public EDActorFloorLink FloorLink;
  /// <summary>
  /// The next* fields hold the Time.time at which each throttled Update step may run again.
  /// </summary>
  private float nextTrackContactCheck;
  private float nextAICheck;
  private float nextEffectCheck;
  private EDUnitBase UnitBase;
  private EDGameEntity PoisonIndicator;
  private EDGameEntity MCIndicator;
  private EDGameEntity BleedingIndicator;
  /// <summary>
  /// Recorded by Init in Start and read by CurrentLifeTime.
  /// </summary>
  private float spawnedAtTime = 0.0f;
  [HideInInspector] public WombatManager manager;
  [HideInInspector] public EDGame Game;
  [HideInInspector] public WOMBAT_ACTION_TEXT_CURVE lastActionTextDirection;
  public EDActorBase offensiveTarget;
  public EDActorBase rangedAggressor;
  public GameObject fromPrefab;  // used when dying/respawning
  /// <summary>
  /// Stores the event built by Death so FinalizeDeath, which may run up to 10 seconds later, can
  /// report the same source.
  /// </summary>
  [HideInInspector] private EDActorDeathEvent DeathEventObject = null;
  /// <summary>
  /// Written by MoveRelative and Move, and read by MovedRecently and RecentMoveDirection for dodge
  /// and targeting checks.
  /// </summary>
  private float recentMoveT;
  private float recentMoveDir;
  private List<EDActorEffect> Effects;
  private EDStatGauge HealthGauge;
  private EDStatGauge ChannelingGauge;
  private EDUIChatBubble ChatBubble;

  /// <summary>
  /// Runs before Start on any instance, so by the time other scripts call into the actor the
  /// visual, health gauge, manager and AI list exist. The visual prefab becomes a child of this
  /// object, and the health gauge starts full and hidden. Each EDActorAI already attached is
  /// collected and disabled, so none runs until SelectAI enables one.
  /// </summary>
  public void Awake() {
    this.FloorLink = this.GetComponent<EDActorFloorLink>();
    var obj = (GameObject) Instantiate(this.visual);
    this.UnitBase = obj.GetComponent<EDUnitBase>();
    this.UnitBase.transform.parent = this.transform;
    // Game is taken from the WombatManager on the main camera, so a scene without that camera
    // setup fails here.
    manager = Camera.main.GetComponent<WombatManager>();
    Game = (EDGame) manager.Game;
    AIList = new List<EDActorAI>();
    Effects = new List<EDActorEffect>();
    Extra = new Dictionary<string, bool>();
    this.origGroup = this.group;
    this.HealthGauge = ((GameObject) Object.Instantiate(healthBar)).GetComponent<EDStatGauge>();
    this.HealthGauge.SetParent(this.gameObject, -1);
    this.HealthGauge.Move(0, 0, -3);
    this.HealthGauge.SetState(1);
    this.HealthGauge.Toggle(false);
    foreach (EDActorAI ai in this.GetComponents<EDActorAI>()) {
      AIList.Add(ai);
      ai.enabled = false;
    }
  }

  void Start() {
    this.Init();
  }

  /// <summary>
  /// Gives the SendMessage("OnDeathEvent") call in Death a receiver on this object, as Unity's
  /// default RequireReceiver option expects. Other components on the same GameObject can define a
  /// method with this name to react before death proceeds.
  /// </summary>
  private void OnDeathEvent(EDActorDeathEvent e) {
  }

  public void OnSpawn(EDActorEvent e) {
    if (this.onSpawn != null) this.onSpawn(this, e);
  }

  /// <summary>
  /// Local listeners run first, then the game-wide death handler; FinalizeDeath calls this after
  /// the object has been queued for destruction.
  /// </summary>
  public void OnDeath(EDActorDeathEvent e) {
    if (this.onDeath != null) this.onDeath(this, e);
    this.Game.OnActorDeath(e);
  }

  /// <summary>
  /// Called from Death before the actor is flagged dead, so listeners may still change the event,
  /// for example by setting forceGib.
  /// </summary>
  public void BeforeDeath(EDActorDeathEvent e) {
    if (this.beforeDeath != null) this.beforeDeath(this, e);
    this.Game.BeforeActorDeath(e);
  }

  public void OnKill(EDActorDeathEvent e) {
    if (this.onKill != null) this.onKill(this, e);
  }

  public void OnOtherDeath(EDActorDeathEvent e) {
    if (this.onOtherDeath != null) this.onOtherDeath(this, e);
  }

  public void BeforeDamage(EDActorDamageEvent e) {
    if (this.beforeDamage != null) this.beforeDamage(this, e);
  }

  public void OnDamage(EDActorDamageEvent e) {
    if (this.onDamage != null) this.onDamage(this, e);
  }

  public void OnGiveDamage(EDActorDamageEvent e) {
    if (this.onGiveDamage != null) this.onGiveDamage(this, e);
  }

  public void BeforeGiveDamage(EDActorDamageEvent e) {
    if (this.beforeGiveDamage != null) this.beforeGiveDamage(this, e);
  }

  public void OnProjectileHit(EDActorProjectileHitEvent e) {
    if (this.onProjectileHit != null) this.onProjectileHit(this, e);
  }

  public void OnBreakStealth(EDActorEvent e) {
    if (this.onBreakStealth != null) this.onBreakStealth(this, e);
  }

  public void OnHeal(EDActorHealEvent e) {
    if (this.onHeal != null) this.onHeal(this, e);
  }

  public void OnGiveHeal(EDActorHealEvent e) {
    if (this.onGiveHeal != null) this.onGiveHeal(this, e);
  }

  public void OnUseSpecial(EDActorEvent e) {
    if (this.onUseSpecial != null) this.onUseSpecial(this, e);
  }

  public void OnInvasionEnterFloor(EDActorMobileEvent e) {
    if (this.onInvasionEnterFloor != null) this.onInvasionEnterFloor(this, e);
  }
  public void OnInvasionEnterFloorRegion(EDActorMobileEvent e) {
    if (this.onInvasionEnterFloorRegion != null) this.onInvasionEnterFloorRegion(this, e);
  }

  public void OnInvasionExitFloor(EDActorMobileEvent e) {
    if (this.onInvasionExitFloor != null) this.onInvasionExitFloor(this, e);
  }

  public void OnInvasionEnterTown(EDActorMobileEvent e) {
    if (this.onInvasionEnterTown != null) this.onInvasionEnterTown(this, e);
  }

  public void OnDeliveryEnterFloor(EDActorMobileEvent e) {
    if (this.onDeliveryEnterFloor != null) this.onDeliveryEnterFloor(this, e);
  }

  public void OnDeliveryEnterFloorRegion(EDActorMobileEvent e) {
    if (this.onDeliveryEnterFloorRegion != null) this.onDeliveryEnterFloorRegion(this, e);
  }

  public void OnDeliveryExitFloor(EDActorMobileEvent e) {
    if (this.onDeliveryExitFloor != null) this.onDeliveryExitFloor(this, e);
  }

  public void OnDeliveryExitTown(EDActorMobileEvent e) {
    if (this.onDeliveryExitTown != null) this.onDeliveryExitTown(this, e);
  }

  public void OnGatherFinish(EDActorEvent e) {
    if (this.onGatherFinish != null) this.onGatherFinish(this, e);
  }

  public void OnDeliveryContact(EDActorEvent e) {
    if (this.onDeliveryContact != null) this.onDeliveryContact(this, e);
  }

  public void OnContact(EDActorEvent e) {
    if (this.onContact != null) this.onContact(this, e);
  }

  public void OnOtherEnterFloor(EDActorEvent e) {
    if (this.onOtherEnterFloor != null) this.onOtherEnterFloor(this, e);
  }

  public void OnAIStart(EDActorAIEvent e) {
    if (this.onAIStart != null) this.onAIStart(this, e);
  }

  public void OnAIEnd(EDActorAIEvent e) {
    if (this.onAIEnd != null) this.onAIEnd(this, e);
  }

  /// <summary>
  /// Besides local listeners, lets the game react to any actor entering a floor; MoveToFloor calls
  /// it after reparenting.
  /// </summary>
  public void OnEnterFloor(EDActorEvent e) {
    if (this.onEnterFloor != null) this.onEnterFloor(this, e);
    this.Game.OnActorEnterFloor(e);
  }

  public void OnTrapAvoid(EDActorEvent e) {
    if (this.onTrapAvoid != null) this.onTrapAvoid(this, e);
  }

  public void OnCalculateStatMod(EDActorStatEvent e) {
    if (this.onCalculateStatMod != null) this.onCalculateStatMod(this, e);
  }

  public void OnFallIntoPosition(EDActorEvent e) {
    if (this.onFallIntoPosition != null) this.onFallIntoPosition(this, e);
  }

  /// <summary>
  /// Passing 0 keeps an existing spawn id or draws a fresh one from Game, so enabling AI always
  /// leaves the actor with a non-zero id.
  /// </summary>
  public void EnableAI() {
    this.SetSpawnId(0);
    this.aiEnabled = true;
  }

  public void DisableAI() {
    this.aiEnabled = false;
  }

  public void Init() {
    this.spawnedAtTime = Time.time;
  }

  public int GetSpawnId() {
    return this.spawnId;
  }

  /// <summary>
  /// With n == 0 the current id is kept if non-zero, otherwise a new one comes from Game. Any other
  /// n is taken as given, which is how Load restores saved ids. If the result exceeds
  /// GetActorSpawnIdNI, the game counter moves past it: loading id 42 while that returns 10 sets it
  /// to 43.
  /// </summary>
  public void SetSpawnId(int n) {
    this.spawnId = (n == 0 ? (this.spawnId == 0 ? Game.GetActorSpawnId() : this.spawnId) : n);
    if (this.spawnId > Game.GetActorSpawnIdNI())
      Game.SetActorSpawnId(this.spawnId+1);
  }

  public float CurrentLifeTime() {
    return (Time.time - this.spawnedAtTime);
  }

  /// <summary>
  /// Order per frame is AI choice, then effect ticks, then contact checks, then knockback; each
  /// step has its own throttle or early exit.
  /// </summary>
  public void Update() {
    if (!this.Game.Paused()) {
      this.SelectAI();
      this.ProgressEffects();
      this.TrackContacts();
      this.ProgressKnockback();
    }
  }

  /// <summary>
  /// Decays the push by 7% per frame before applying it, so an initial force of 1 moves 0.93, then
  /// about 0.865, and so on. It stops after roughly 64 frames, when the magnitude drops under 0.01
  /// and is zeroed.
  /// </summary>
  public void ProgressKnockback() {
    if (this.knockback_force == 0) return;
    if (Mathf.Abs(this.knockback_force) >= 0.01f) {
      this.knockback_force *= 0.93f;
      this.MoveRelative(this.knockback_force, 0);
    } else this.knockback_force = 0;
  }

  public List<EDActorEffect> GetEffects() {
    return this.Effects;
  }

  /// <summary>
  /// Only marks each effect by zeroing activeUntil. The effects stay in the list until the next
  /// ProgressEffects tick finds them inactive, then deactivates and removes them.
  /// </summary>
  public void ClearEffects() {
    foreach (EDActorEffect effect in this.Effects) effect.activeUntil = 0;
  }

  /// <summary>
  /// Runs at most every 0.25 seconds and only when track_contacts is set. It gathers actors within
  /// range 2, then raises OnContact for each whose X lies within 0.5 of this actor's X. The floor
  /// check matters because GetActorsInRange returns null without a floor.
  /// </summary>
  public void TrackContacts() {
    if (Time.time < nextTrackContactCheck) return;
    if (!this.track_contacts) return;
    nextTrackContactCheck = Time.time + 0.25f;
    if (this.CurrentFloor() != null) {
      foreach (EDActorBase A in this.GetActorsInRange(2)) {
        if (Mathf.Abs(A.X() - this.X()) <= 0.5f) this.OnContact(new EDActorEvent(this, A));
      }
    }
  }

  /// <summary>
  /// Ticks once per second. A pending delayed death is checked first and ends the tick. Otherwise
  /// expired effects are deactivated and removed, damage over time is applied, and the status
  /// indicators are synced to the current state counters.
  /// </summary>
  public void ProgressEffects() {
    if (Time.time < nextEffectCheck) return;
    if (this.killAtTime > 0 && Time.time > this.killAtTime) {
      this.Death(ED_ACTOR_DEATH_SOURCES.Unknown);
      return;
    }
    nextEffectCheck = Time.time + 1;
    // Expired effects go into a separate list because removing them from Effects inside the
    // foreach would invalidate the enumerator.
    List<EDActorEffect> removals = new List<EDActorEffect>();
    foreach (EDActorEffect effect in this.Effects) {
      if (!effect.Active()) {
        effect.Deactivate();
        removals.Add(effect);
        effect.ClearVisual();
      }
    }
    foreach (EDActorEffect effect in removals) this.Effects.Remove(effect);
    if (this.state_damage_over_time > 0) {
      // The Unknown damage type matches none of the immunity checks in IsImmuneToDamage, so
      // damage-over-time ignores damage immunities.
      this.DealDamage(this.state_damage_over_time, ED_ACTOR_DEATH_SOURCES.Unknown, null, ED_DAMAGE_TYPE.Unknown);
    }
    this.TogglePoisonIndicator(this.IsPoisoned());
    this.ToggleBleedingIndicator(this.IsBleeding());
    this.ToggleMCIndicator(this.IsMindControlled());
  }


  // AI

  public List<EDActorAI> GetAIList() {
    return this.AIList;
  }

  /// <summary>
  /// The new component is added first so its UID can be read. If an AI with that UID is already
  /// listed, the new copy is destroyed and GetComponent&lt;T&gt; returns the first attached
  /// component of type T instead.
  /// </summary>
  public T AddAI<T>() where T : EDActorAI {
    T script = gameObject.AddComponent<T>();
    if (FindAI(script.GetUID()) == null) {
      Debug.Log("Added AI: " + script.GetUID());
      AIList.Add(script);
      return script;
    } else {
      Destroy(script);
      return this.GetComponent<T>();
    }
  }

  public EDActorAI FindAI(string uid) {
    foreach (EDActorAI ai in AIList) {
      if (ai.GetUID() == uid) return ai;
    }
    return null;
  }

  /// <summary>
  /// Copies progress into each of this actor's AIs from the AI with the same UID on the other
  /// actor; AIs without a match keep their state.
  /// </summary>
  public void LoadAIStatesFromActor(EDActorBase other) {
    EDActorAI against;
    foreach (EDActorAI ai in this.AIList) {
      against = other.FindAI(ai.GetUID());
      if (against != null) ai.LoadFromOther(against);
    }
  }

  /// <summary>
  /// Runs at most every 0.1 seconds. Targets that stopped being targetable, or that now share this
  /// actor's group, are dropped first. Among AIs whose minLevel and cooldown allow them, the
  /// highest Priority that is CanBeUsed and Ready wins. A tie keeps the earlier AI, because the
  /// comparison is strict. For example, priorities 5 (not ready), 3 and 3 select the first 3. Every
  /// other AI is disabled, and the chosen one is enabled only while aiEnabled is true.
  /// </summary>
  public void SelectAI() {
    if (Time.time < nextAICheck) return;
    nextAICheck = Time.time + 0.1f;
    int max = -1;
    EDActorAI selection = null;
    int level = this.StatLevel();
    if (this.rangedAggressor != null && !this.rangedAggressor.Targetable(this)) {
      this.rangedAggressor = null;
    }
    // The group comparison catches targets that joined this actor's side, for example through
    // OverrideGroup.
    if (this.offensiveTarget != null) if (!this.offensiveTarget.Targetable(this) || this.offensiveTarget.group == this.group) this.offensiveTarget = null;
    foreach (EDActorAI ai in this.AIList) {
      ai.Clear();
      ai.ProgressExternalVisual();
      if (level < ai.minLevel) continue;
      if (!ai.CoolDownReady()) continue;
      // An AI that fails this test when it is reached gets Prepare. One that is provisionally
      // picked and later outranked gets neither.
      if (ai.Priority() > max && ai.CanBeUsed() && ai.Ready()) {
        max = ai.Priority();
        selection = ai;
      }
      else ai.Prepare();
    }
    if (selection != null) {
      foreach (EDActorAI ai in this.AIList) {
        if (ai == selection) continue;
        ai.enabled = false;
      }
      // With AI disabled, the loop above has already disabled every other AI. Returning here
      // leaves SelectedAI and the chosen AI's enabled flag unchanged.
      if (this.aiEnabled == false) return;
      selection.enabled = true;
      if (this.SelectedAI != selection) {
        if (this.SelectedAI != null) this.SelectedAI.Cleanup();
        // A selection that is mid-phase or has a running timer resumes where it stopped. A fresh
        // selection announces itself through OnAIStart.
        if (selection.phase > 0 || (!selection.timer.Idle() && !selection.timer.Ended())) selection.Resume();
        else this.OnAIStart(new EDActorAIEvent(this, selection, true));
      }
      this.SelectedAI = selection;
    } else {
      if (this.SelectedAI != null) {
        this.SelectedAI.enabled = false;
      }
      this.SelectedAI = null;
    }
  }

  public void DestroyAIComponents() {
    foreach (EDActorAI ai in this.AIList) {
      Destroy(ai);
    }
    this.AIList.Clear();
  }


  // Visual

  public EDUnitBase Visual() {
    return this.UnitBase;
  }

  public void SetVisual(ED_UNIT_ANIMATIONS v) {
    this.SetVisual((int)v);
  }

  public void SetVisual(int v) {
    this.UnitBase.SetVisualN(v);
  }

  public int VisualId() {
    return this.UnitBase.VisualId();
  }

  /// <summary>
  /// Reparenting also resets the local position to (0, 0.1, -2), so callers that need a specific
  /// spot must Move afterwards.
  /// </summary>
  public void SetParent(GameObject parent) {
    this.transform.parent = parent.transform;
    this.Move(0, .1f, -2);
  }

  /// <summary>
  /// Records the horizontal component as the latest move direction, so knockback and walking both
  /// count as recent movement for dodging.
  /// </summary>
  public void MoveRelative(float x, float y, float z = 0) {
    this.transform.localPosition = this.transform.localPosition + new Vector3(x, y, z);
    this.recentMoveDir = x;
    this.recentMoveT = Time.time;
  }

  /// <summary>
  /// Absolute placement in the parent's space; it zeroes the recorded direction, so
  /// RecentMoveDirection reports Left afterwards.
  /// </summary>
  public void Move(float x, float y, float z = -2.0f) {
    this.transform.localPosition = new Vector3(x, y, z);
    this.recentMoveDir = 0;
    this.recentMoveT = Time.time;
  }

  public bool MovedRecently(float timespan = 0.1f) {
    return ((Time.time - this.recentMoveT) < timespan);
  }

  /// <summary>
  /// Any non-positive recorded direction, including 0 after Move, reads as Left.
  /// </summary>
  public ED_DIRECTION RecentMoveDirection() {
    if (this.recentMoveDir > 0) return ED_DIRECTION.Right;
    return ED_DIRECTION.Left;
  }

  public void Flip(int dir) {
    this.UnitBase.Flip(dir);
  }

  public void Flip(ED_DIRECTION dir) {
    this.UnitBase.Flip(dir);
  }

  public float FlipValue() {
    return this.UnitBase.transform.localScale.x;
  }

  /// <summary>
  /// Width, Height, Left, Right and CenterX come from the collider's world-space bounds. X, Y and Z
  /// read the transform's local position relative to its parent, usually the floor.
  /// </summary>
  public float Width() {
    return this.collider2D.bounds.size.x;
  }

  public float Height() {
    return this.collider2D.bounds.size.y;
  }

  public float Left() {
    return this.collider2D.bounds.min.x;
  }

  public float Right() {
    return this.collider2D.bounds.max.x;
  }

  public float CenterX() {
    return this.collider2D.bounds.center.x;
  }

  public float X() {
    return this.transform.localPosition.x;
  }

  public float Y() {
    return this.transform.localPosition.y;
  }

  public float Z() {
    return this.transform.localPosition.z;
  }

  public float FloorOffsetY() {
    return 0.1f;
  }

  /// <summary>
  /// Returns a per-frame distance rather than a speed: deltaTime times (movementSpeed +
  /// statModSpeed) times mod, never below 0. For example, speed 1, modifier 0.5 and deltaTime 0.02
  /// give 0.03. A NaN mod is replaced by 1.
  /// </summary>
  public float MovementSpeed(float mod = 1) {
    if (this.dead) return 0;
    if (float.IsNaN(mod)) {
      Debug.Log("Got NaN mod for movement speed");
      mod = 1;
    }
    return Mathf.Max(Time.deltaTime * (this.movementSpeed + this.statModSpeed) * mod, 0);
  }

  /// <summary>
  /// Creates the replacement from the prefab and gives it this actor's home, floor, position,
  /// animation, facing and AI progress. It raises the spawn events and registers it with the
  /// floor's unit behaviour. The current object is destroyed in every case, so a prefab without
  /// EDActorBase yields null and no actor remains.
  /// </summary>
  public EDActorBase ReplaceWith(GameObject prefab) {
    GameObject A = (GameObject) Instantiate(prefab);
    EDActorBase replacement = A.GetComponent<EDActorBase>();
    if (replacement != null) {
      replacement.Home = this.Home;
      replacement.MoveToFloor(this.CurrentFloor());
      replacement.Move(this.X(), this.Y(), -2);
      replacement.EnableAI();
      replacement.SetVisual(this.VisualId());
      replacement.Flip((ED_DIRECTION) this.FlipValue());
      replacement.LoadAIStatesFromActor(this);
      // The spawn event passed to the replacement's own listeners carries this outgoing actor; the
      // floor's spawn notification carries the replacement.
      replacement.OnSpawn(new EDActorEvent(this));
      replacement.Home.Floor.OnActorSpawn(new EDActorEvent(replacement));
      replacement.fromPrefab = prefab;
      EDFloorBehaviourUnits floorUnits = Home.Floor.GetComponent<EDFloorBehaviourUnits>();
      if (floorUnits != null)
        floorUnits.SetCurrentSpawn(replacement, false, true);
    }
    GameObject.Destroy(this.gameObject);
    return replacement;
  }


  // Actor properties

  public string ResolveUnitType(bool withExtras = false) {
    if (this.type == ED_UNIT_TYPES.AttackerMelee) return "Melee Defender";
    if (this.type == ED_UNIT_TYPES.AttackerRange) return "Ranged Defender";
    if (this.type == ED_UNIT_TYPES.Gatherer) return "Gatherer";
    if (this.type == ED_UNIT_TYPES.Plunderer) return "Plunderer";
    if (this.type == ED_UNIT_TYPES.Hero) return "Hero";
    if (this.type == ED_UNIT_TYPES.DungeonMaster) return "The Evil One";
    if (this.type == ED_UNIT_TYPES.Invader) return "Invader";
    if (this.type == ED_UNIT_TYPES.Patrol) {
      if (!withExtras || this.StatPerimiterLimit() == -1) return "Patrol";
      return "Patrol (Range: " + this.StatPerimiterLimit() + " floors)";
    }
    return "Unknown";
  }

  /// <summary>
  /// Needs both a floor link and a floor, otherwise nothing happens and false is returned. The link
  /// is updated before the floor is notified and before reparenting, so CurrentFloor already
  /// reports the new floor inside those callbacks.
  /// </summary>
  public bool MoveToFloor(EDFloor Floor) {
    if (this.FloorLink != null && Floor != null) {
      this.FloorLink.Link(Floor, this);
      Floor.OnActorEnter(new EDActorMobileEvent(this, Floor, Floor, null));
      this.SetParent(Floor.gameObject);
      this.OnEnterFloor(new EDActorEvent(this));
      return true;
    }
    return false;
  }

  /// <summary>
  /// Traps sit at z -0.1. Other units get a random depth between -3 and -2, so overlapping units
  /// end up at different z values. The position is applied even when the floor move failed.
  /// </summary>
  public bool MoveToFloor(EDFloor Floor, float x, float y) {
    bool b = MoveToFloor(Floor);
   if (this.type == ED_UNIT_TYPES.Trap)
      this.Move(x, y, -.1f);
    else
      this.Move(x, y, Random.Range(-2.0f,-3.0f));
    return b;
  }


  // Home

  public void SetHome(EDActorHome newHome, bool permanent = true) {
    this.Home = newHome;
    EDFloorBehaviourUnits fb = Home.Floor.GetComponent<EDFloorBehaviourUnits>();
    if (fb != null) {
      if (permanent) {
        fb.ToggleSpiral(this.Home.region, false);
        fb.SetPreviousSpawn(this.fromPrefab, this.Home.region);
      }
    }
    Home.Floor.OnActorSpawn(new EDActorEvent(this));
  }

  public bool IsAtHome() {
    return (this.Home != null && this.Home.Floor == this.CurrentFloor());
  }

  public void SetHome(EDFloor Floor, int region) {
    this.SetHome(new EDActorHome(Floor, region));
  }

  public EDFloor CurrentFloor() {
    if (this.FloorLink != null)
      return this.FloorLink.GetFloor();
    return null;
  }

  /// <summary>
  /// Returns 0 when there is no floor link; otherwise the floor maps this actor's X to a region
  /// index.
  /// </summary>
  public int CurrentRegion() {
    if (this.FloorLink != null) {
      EDFloor F = this.FloorLink.GetFloor();
      return F.GetRegionIndex(this.X());
    }
    return 0;
  }

  /// <summary>
  /// True only when the actor is inside a region (index above -1) and within d of that region's
  /// spawn point. The default d of 0.5 means X 4.6 counts as centred on a spawn point at 5.
  /// </summary>
  public bool WithinRegionCenter(float d = .5f) {
    EDFloor F = this.CurrentFloor();
    if (F != null) {
      int region_index = F.GetRegionIndex(this.X());
      if (region_index > -1) {
        float rx = F.GetRegionSpawnPoint(region_index);
        if (Mathf.Abs(rx-this.X()) <= d)
           return true;
      }
    }
    return false;
  }

  public bool MoveHome() {
    return this.MoveToFloor(Home.Floor);
  }

  /// <summary>
  /// Enters the next floor just beyond the left screen edge, one body width out; MoveToPrevFloor
  /// enters beyond the right edge.
  /// </summary>
  public bool MoveToNextFloor() {
    return this.MoveToFloor(this.Game.NextFloor(this.CurrentFloor()), manager.left - this.Width(), 0.1f);
  }

  public bool MoveToNextFloorKeepPosition() {
    return this.MoveToFloor(this.Game.NextFloor(this.CurrentFloor()), this.X(), 0.1f);
  }

  public bool MoveToPrevFloor() {
    return this.MoveToFloor(this.Game.PrevFloor(this.CurrentFloor()), manager.right + this.Width(), 0.1f);
  }

  /// <summary>
  /// Takes one frame's step toward x, then reports arrival when within margin. A step longer than
  /// the margin can step past x, and the following calls step back.
  /// </summary>
  public bool MoveTowardsLocation(float x, float speedMod = 1f, float margin = 0.05f) {
    if (x > this.X()) this.MoveRelative(this.MovementSpeed(speedMod), 0);
    else if (x < this.X()) this.MoveRelative(-this.MovementSpeed(speedMod), 0);
    return (Mathf.Abs(this.X() - x) <= margin);
  }

  /// <summary>
  /// Returns true only once the whole collider has passed the right bound; MoveTowardsLeftEdge
  /// mirrors this.
  /// </summary>
  public bool MoveTowardsRightEdge(float speedMod = 1f) {
    if (this.Left() > manager.right) return true;
    this.MoveRelative(this.MovementSpeed(speedMod), 0);
    return false;
  }

  public bool MoveTowardsLeftEdge(float speedMod = 1f) {
    if (this.Right() < manager.left) return true;
    this.MoveRelative(-this.MovementSpeed(speedMod), 0);
    return false;
  }

  /// <summary>
  /// Returns false without moving when the actor is off its home floor. On the home floor it steps
  /// toward the home region's spawn point and returns true once within 0.1 of it.
  /// </summary>
  public bool MoveTowardsHome() {
    if (this.CurrentFloor() != this.Home.Floor) return false;
    float reg_pos = this.Home.Floor.GetRegionSpawnPoint(this.Home.region);
    float dist = Mathf.Abs(reg_pos - this.X());
    if (dist > 0.1f && reg_pos < this.X()) {
      this.MoveRelative(-this.MovementSpeed(), 0);
    } else if (dist > 0.1f && reg_pos > this.X()) {
      this.MoveRelative(this.MovementSpeed(), 0);
    } else if (dist <= 0.1f) {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Steps toward the target and faces it, returning true only once the horizontal gap is under
  /// distance. On another floor, or with a null target, it neither moves nor succeeds.
  /// </summary>
  public bool MoveTowardsActor(EDActorBase TargetActor, float speedMod = 1, float distance = 1) {
    if (TargetActor == null) return false;
    if (TargetActor.CurrentFloor() == this.CurrentFloor()) {
      if (Mathf.Abs(TargetActor.X() - this.X()) < distance) return true;
      if (TargetActor.X() < this.X()) {
        this.Flip(ED_DIRECTION.Left);
        this.MoveRelative(-this.MovementSpeed(speedMod), 0);
      } else {
        this.Flip(ED_DIRECTION.Right);
        this.MoveRelative(this.MovementSpeed(speedMod), 0);
      }
    }
    return false;
  }

  /// <summary>
  /// The Right flank means this actor's left edge meets the target's right edge within 0.01; the
  /// Left flank means its right edge meets the target's left edge. Otherwise it walks toward the
  /// required edge and returns false.
  /// </summary>
  public bool MoveToActorFlank(EDActorBase TargetActor, ED_DIRECTION dir) {
    if (TargetActor == null) return false;
    if (TargetActor.CurrentFloor() == this.CurrentFloor()) {
      if (dir == ED_DIRECTION.Right && Mathf.Abs(TargetActor.collider2D.bounds.max.x - this.collider2D.bounds.min.x) <= 0.01f) return true;
      if (dir == ED_DIRECTION.Left && Mathf.Abs(TargetActor.collider2D.bounds.min.x - this.collider2D.bounds.max.x) <= 0.01f) return true;
      if (dir == ED_DIRECTION.Left) {
        if (this.collider2D.bounds.max.x > TargetActor.collider2D.bounds.min.x) {
          this.Flip(ED_DIRECTION.Left);
          this.MoveRelative(-this.MovementSpeed(), 0);
        } else {
          this.Flip(ED_DIRECTION.Right);
          this.MoveRelative(this.MovementSpeed(), 0);
        }
      } else {
        if (this.collider2D.bounds.min.x > TargetActor.collider2D.bounds.max.x) {
          this.Flip(ED_DIRECTION.Left);
          this.MoveRelative(-this.MovementSpeed(), 0);
        } else {
          this.Flip(ED_DIRECTION.Right);
          this.MoveRelative(this.MovementSpeed(), 0);
        }
      }
    }
    return false;
  }

  public bool CloseToDungeonBoundsLeft(float n = 1f) {
    float dist = this.X() - manager.left;
    return (dist < n);
  }

  public bool CloseToDungeonBoundsRight(float n = 1f) {
    float dist = manager.right - this.X();
    return (dist < n);
  }


  // Actor Group Helpers

  public bool EnemiesExist(bool includeDead = false) {
    return EnemiesNearby(this.manager.width, includeDead);
  }

  public bool EnemiesExist(EDActorConditionDelegate condition, bool includeDead = false) {
    return EnemiesNearby(this.manager.width, condition, includeDead);
  }

  public bool FriendsExist(bool includeDead = false) {
    return FriendsNearby(this.manager.width, includeDead);
  }

  public bool FriendsExist(EDActorConditionDelegate condition, bool includeDead = false) {
    return FriendsNearby(this.manager.width, condition, includeDead);
  }

  /// <summary>
  /// The Enemies*, Friends* and Closest* helpers differ only in the group and the boolean they pass
  /// to the floor query, true for the Enemies forms and false for the Friends forms. Each returns
  /// false or null when the actor has no floor.
  /// </summary>
  public bool EnemiesNearby(float range, bool includeDead = false) {
    EDFloor floor = this.CurrentFloor();
    if (floor != null) {
      return floor.HasActorGroupInRange(this.group, this.X(), range, true, this, includeDead);
    }
    return false;
  }

  public bool EnemiesNearby(float range, EDActorConditionDelegate condition, bool includeDead = false) {
    EDFloor floor = this.CurrentFloor();
    if (floor != null) {
      return floor.HasActorGroupInRange(this.group, this.X(), condition, range, true, this, includeDead);
    }
    return false;
  }

  public bool EnemiesNearLocation(float x, float range, EDActorConditionDelegate condition = null, bool includeDead = false) {
    EDFloor floor = this.CurrentFloor();
    if (floor != null) {
      return floor.HasActorGroupInRange(this.group, x, condition, range, true, this, includeDead);
    }
    return false;
  }

  public bool FriendsNearby(float range, bool includeDead = false) {
    EDFloor floor = this.CurrentFloor();
    if (floor != null) {
      return floor.HasActorGroupInRange(this.group, this.X(), range, false, this, includeDead);
    }
    return false;
  }

  public bool FriendsNearby(float range, EDActorConditionDelegate condition, bool includeDead = false) {
    EDFloor floor = this.CurrentFloor();
    if (floor != null) {
      return floor.HasActorGroupInRange(this.group, this.X(), condition, range, false, this, includeDead);
    }
    return false;
  }

  public EDActorBase ClosestEnemy(float range, bool includeDead = false) {
    EDFloor floor = this.CurrentFloor();
    if (floor != null) {
      return floor.GetActorGroupClosestInRange(this.group, this.X(), range, true, this, includeDead);
    }
    return null;
  }

  public EDActorBase ClosestEnemy(float range, EDActorConditionDelegate condition, bool includeDead = false) {
    EDFloor floor = this.CurrentFloor();
    if (floor != null) {
      return floor.GetActorGroupClosestInRange(this.group, this.X(), range, condition, true, this, includeDead);
    }
    return null;
  }

  public EDActorBase ClosestFriend(float range, bool includeDead = false) {
    EDFloor floor = this.CurrentFloor();
    if (floor != null) {
      return floor.GetActorGroupClosestInRange(this.group, this.X(), range, false, this, includeDead);
    }
    return null;
  }

  public EDActorBase ClosestFriend(float range, EDActorConditionDelegate condition, bool includeDead = false) {
    EDFloor floor = this.CurrentFloor();
    if (floor != null) {
      return floor.GetActorGroupClosestInRange(this.group, this.X(), range, condition, false, this, includeDead);
    }
    return null;
  }

  /// <summary>
  /// Passes ED_ACTOR_GROUPS.Both so the floor query is not limited to one group.
  /// </summary>
  public EDActorBase ClosestActor(float range, bool includeDead = false) {
    EDFloor floor = this.CurrentFloor();
    if (floor != null) {
      return floor.GetActorGroupClosestInRange(ED_ACTOR_GROUPS.Both, this.X(), range, false, this, includeDead);
    }
    return null;
  }

  public EDActorBase ClosestActor(float range, EDActorConditionDelegate condition, bool includeDead = false) {
    EDFloor floor = this.CurrentFloor();
    if (floor != null) {
      return floor.GetActorGroupClosestInRange(ED_ACTOR_GROUPS.Both, this.X(), range, condition, false, this, includeDead);
    }
    return null;
  }

  public ED_DIRECTION GetActorDirectionX(EDActorBase actor) {
    return (actor.X() < this.X()) ? ED_DIRECTION.Left : ED_DIRECTION.Right;
  }

  public float GetActorDistanceX(EDActorBase actor) {
    return Mathf.Abs(this.X() - actor.X());
  }

  /// <summary>
  /// Computes the same distance between transform X values as GetActorDistanceX.
  /// </summary>
  public float GetActorDistanceXCenter(EDActorBase actor) {
    return Mathf.Abs(this.X() - actor.X());
  }

  public bool ActorInRange(EDActorBase actor, float range) {
    if (actor.CurrentFloor() == this.CurrentFloor()) {
      return (this.GetActorDistanceX(actor) <= range);
    }
    return false;
  }

  public bool ActorSameFloor(EDActorBase actor) {
    return (actor.CurrentFloor() == this.CurrentFloor());
  }

  /// <summary>
  /// A flank side is usable only if at least 1.5 units lie between the target's edge on that side
  /// and the dungeon bound.
  /// </summary>
  public bool FlankPositionValid(EDActorBase A, ED_DIRECTION dir) {
    if (dir == ED_DIRECTION.Left)
      return A.Left() - manager.left > 1.5f;
    return manager.right - A.Right() > 1.5f;
  }

  public ED_DIRECTION ActorFlankPosition(EDActorBase A) {
    return A.X() > this.X() ? ED_DIRECTION.Right : ED_DIRECTION.Left;
  }

  /// <summary>
  /// Left means this actor stands to the target's left at range ±0.2. With range 1, target X 5 and
  /// own X 4.1, the distance 0.9 lies within [0.8, 1.2), so the result is true. It returns false at
  /// once when the target lies on the dir side of this actor.
  /// </summary>
  public bool AtFlankPosition(EDActorBase A, ED_DIRECTION dir, float range = 1f) {
    if (this.GetActorDirectionX(A) == dir) return false;
    if (dir == ED_DIRECTION.Left) {
      float dist = A.X() - this.X();
      return (dist >= range - 0.2f && dist < range + 0.2f);
    } else if (dir == ED_DIRECTION.Right) {
      float dist = this.X() - A.X();
      return (dist >= range - 0.2f && dist < range + 0.2f);
    }
    return false;
  }

  /// <summary>
  /// List queries return null rather than an empty list when the actor has no floor, so callers
  /// must check.
  /// </summary>
  public List<EDActorBase> GetEnemiesInRange(float range, bool includeDead = false) {
    EDFloor floor = this.CurrentFloor();
    if (floor != null) {
      return floor.GetAllActorsOfGroupInRange(this.group, this.X(), range, true, this, includeDead);
    }
    return null;
  }

  public List<EDActorBase> GetEnemiesInRange(float range, EDActorConditionDelegate condition, bool includeDead = false) {
    EDFloor floor = this.CurrentFloor();
    if (floor != null) {
      return floor.GetAllActorsOfGroupInRange(this.group, this.X(), range, condition, true, this, includeDead);
    }
    return null;
  }

  public List<EDActorBase> GetFriendsInRange(float range, bool includeDead = false) {
    EDFloor floor = this.CurrentFloor();
    if (floor != null) {
      return floor.GetAllActorsOfGroupInRange(this.group, this.X(), range, false, this, includeDead);
    }
    return null;
  }

  public List<EDActorBase> GetFriendsInRange(float range, EDActorConditionDelegate condition, bool includeDead = false) {
    EDFloor floor = this.CurrentFloor();
    if (floor != null) {
      return floor.GetAllActorsOfGroupInRange(this.group, this.X(), range, condition, false, this, includeDead);
    }
    return null;
  }

  public List<EDActorBase> GetActorsInRange(float range, bool includeDead = false) {
    EDFloor floor = this.CurrentFloor();
    if (floor != null) {
      return floor.GetAllActorsInRange(this.X(), range, this, includeDead);
    }
    return null;
  }

  public List<EDActorBase> GetActorsInRange(float range, EDActorConditionDelegate condition, bool includeDead = false) {
    EDFloor floor = this.CurrentFloor();
    if (floor != null) {
      return floor.GetAllActorsInRange(this.X(), range, condition, this, includeDead);
    }
    return null;
  }

  public void RestoreGroup() {
    this.group = this.origGroup;
  }

  public void OverrideGroup(ED_ACTOR_GROUPS g) {
    this.group = g;
  }

  /// <summary>
  /// Based on origGroup, so OverrideGroup does not change the answer; any group other than Dungeon
  /// or Heroes yields Heroes.
  /// </summary>
  public ED_ACTOR_GROUPS EnemyGroup() {
    switch (this.origGroup) {
      case ED_ACTOR_GROUPS.Dungeon: return ED_ACTOR_GROUPS.Heroes;
      case ED_ACTOR_GROUPS.Heroes: return ED_ACTOR_GROUPS.Dungeon;
    }
    return ED_ACTOR_GROUPS.Heroes;
  }


  // Status

  public void DelayedDeath(float n) {
    killAtTime = Time.time + n;
  }

  public bool DelayedDeathActive() {
    return (this.killAtTime != 0);
  }

  public float DelayedDeathRemaining() {
    if (this.killAtTime == 0) return 0;
    return (this.killAtTime - Time.time);
  }

  /// <summary>
  /// Runs once per life, guarded by dead. With skipBDEV, the SendMessage, BeforeDeath, kill credit
  /// and floor notification are all skipped. Before the AIs are cleaned up, effects are marked to
  /// expire and the visual switches to the death animation or an external death visual. Traps and
  /// instantDeath actors finalize at once; others finalize after 10 seconds, a window in which
  /// CancelDeath can still revive them.
  /// </summary>
  public void Death(ED_ACTOR_DEATH_SOURCES s, EDActorBase SourceActor = null, bool gib = false, bool skipBDEV = false) {
    if (this.dead) return;
    EDActorDeathEvent e = new EDActorDeathEvent(this, s, SourceActor);
    if (!skipBDEV) {
      this.gameObject.SendMessage("OnDeathEvent", e);
      this.BeforeDeath(e);
    }
    // The floor is captured now because FinalizeDeath may run synchronously below and clear the
    // floor link before the death notification.
    EDFloor F = this.CurrentFloor();
    this.aiEnabled = false;
    this.dead = true;
    this.ClearEffects();
    foreach (EDActorAI ai in this.AIList) {
      ai.enabled = false;
      ai.Cleanup();
    }
    // A gib requested by listeners or by overkill damage is dropped when no gib visual is
    // configured.
    if (e.forceGib) gib = true;
    if (this.externalDeathVisualGib == null) gib = false;
    if (this.IsLivingEntity()) {
      if (this.externalDeathVisual == null && !gib) this.SetVisual(ED_UNIT_ANIMATIONS.Death);
      else {
        this.Visual().Hide_();
        EDGameEntity eD;
        if (!gib) {
          eD = ((GameObject) Object.Instantiate(this.externalDeathVisual)).GetComponent<EDGameEntity>();
          // Death visuals are freestanding objects on the floor that destroy themselves, after 3
          // seconds normally or 10 for gibs.
          Destroy(eD.gameObject, 3);
        } else {
          eD = ((GameObject) Object.Instantiate(this.externalDeathVisualGib)).GetComponent<EDGameEntity>();
          Destroy(eD.gameObject, 10);
        }
        eD.SetParent(this.CurrentFloor().gameObject);
        eD.Move(this.X() + this.externalDeathVisualOffset.x, 0.1f + this.externalDeathVisualOffset.y, -5.0f);
      }
    }
    if (e.SourceActor != null && !skipBDEV) {
      e.SourceActor.OnKill(e);
    }
    this.DeathEventObject = e;
    if (!this.IsLivingEntity()) {
      this.instantDeath = true;
    }
    if (!this.instantDeath) Invoke("FinalizeDeath", 10.0f);
    else {
      this.FinalizeDeath();
    }
    if (!skipBDEV) {
      F.NotifyDeath(e);
    }
  }

  /// <summary>
  /// Only useful during the 10-second wait before finalization. It stops the pending FinalizeDeath,
  /// re-enables AI, shows the visual again and restores full health by zeroing statModHealth.
  /// </summary>
  public void CancelDeath() {
    this.CancelInvoke("FinalizeDeath");
    this.EnableAI();
    this.Visual().Show_();
    this.SetVisual(ED_UNIT_ANIMATIONS.Idle);
    this.dead = false;
    this.DeathEventObject = null;
    this.statModHealth = 0.0f;
    this.HealthGauge.SetState(this.StatHealth() / this.StatMaxHealth());
    this.HealthGauge.Toggle(!this.HealthGauge.IsFull());
  }

  /// <summary>
  /// Depends on DeathEventObject having been set by Death. Destroy takes effect at the end of the
  /// frame, so the respawn bookkeeping and OnDeath below still run on this object. A Dismissal
  /// clears the region's remembered prefab before the respawn timer and spiral start.
  /// </summary>
  public void FinalizeDeath() {
    this.FloorLink.Clear();
    Destroy(this.gameObject);
    EDActorDeathEvent e = this.DeathEventObject;
    if (this.Home != null && this.Home.Floor != null) {
      EDFloorBehaviourUnits floorUnits = Home.Floor.GetComponent<EDFloorBehaviourUnits>();
      if (floorUnits != null) {
        if (e.Source == ED_ACTOR_DEATH_SOURCES.Dismissal) {
          floorUnits.SetPreviousSpawn(null, this.Home.region);
        }
        floorUnits.StartRespawnTimer(this.Home.region, 0);
        floorUnits.ToggleSpiral(this.Home.region, true);
      }
    }
    this.OnDeath(e);
  }

  /// <summary>
  /// Runs in this order: the target's BeforeDamage, a dodge roll, the source's BeforeGiveDamage and
  /// stealth break, then the immunity check. Any cancellation returns current health unchanged.
  /// Otherwise the possibly listener-modified e.damage is applied, gauges and events update, and
  /// death follows at zero health. Damage above max health shows a critical text, may shake the
  /// camera, and requests a gib.
  /// </summary>
  public float DealDamage(float n, ED_ACTOR_DEATH_SOURCES s, EDActorBase SourceActor = null, ED_DAMAGE_TYPE damageType = ED_DAMAGE_TYPE.Melee) {
    EDActorDamageEvent e = new EDActorDamageEvent(this, s, n, SourceActor, damageType);
    this.BeforeDamage(e);
    // Dodging only applies to non-trap attackers hitting a target that moved in the last 0.1
    // seconds. With movementSpeed 1 the display speed is 3, so the dodge chance is 15 and a roll
    // of 0–14 out of 0–99 misses.
    if (SourceActor != null && SourceActor.type != ED_UNIT_TYPES.Trap && this.MovedRecently(0.1f)) {
      int dc = Random.Range(0, 100);
      if (dc < (int)this.StatDodgeChance()) {
        this.Game.ActionText(this, ED_ACTION_TEXT.EffectPositive, "Missed");
        e.canceled = true;
      }
    }
    if (SourceActor != null) {
      SourceActor.BeforeGiveDamage(e);
      SourceActor.BreakStealth();
    }
    if (this.IsImmuneToDamage(e.damageType)) {
      e.canceled = true;
      this.Game.ActionText(this, ED_ACTION_TEXT.EffectPositive, "Immune");
    }
    // A canceled hit still ran the source's BeforeGiveDamage and broke its stealth, because those
    // calls come before this check.
    if (e.canceled) return this.StatHealth();
    n = e.damage;
    if (n > this.StatMaxHealth()) {
      this.Game.ActionText(this, ED_ACTION_TEXT.DamageCrit, Mathf.Ceil(-n).ToString());
      if (this.Game.IsInsideCameraScope(this, 2)) this.manager.ShakeCamera(0.5f, 0.99f, true);
    } else {
      this.Game.ActionText(this, ED_ACTION_TEXT.Damage, Mathf.Ceil(-n).ToString());
    }
    this.Game.EffectDamageImpact(this);
    float r = this.StatModHealth(-n);
    this.OnDamage(e);
    if (SourceActor != null) {
      SourceActor.OnGiveDamage(e);
    }
    this.HealthGauge.SetState(this.StatHealth() / this.StatMaxHealth());
    this.HealthGauge.Toggle(!this.HealthGauge.IsFull());
    this.BreakStealth();
    if (r <= 0) this.Death(s, SourceActor, (n > this.StatMaxHealth()));
    return r;
  }

  /// <summary>
  /// p is a fraction of max health, rounded up: p 0.25 with max 30 heals 8. The shown amount is hv
  /// even when the cap at full health absorbs part of it.
  /// </summary>
  public float Heal(float p, EDActorBase SourceActor = null) {
    EDActorHealEvent e = new EDActorHealEvent(this, SourceActor);
    float hv = Mathf.Ceil(this.StatMaxHealth()*p);
    float r = this.StatModHealth(hv);
    this.Game.ActionText(this, ED_ACTION_TEXT.Heal, "+"+hv.ToString());
    this.HealthGauge.SetState(this.StatHealth() / this.StatMaxHealth());
    this.HealthGauge.Toggle(!this.HealthGauge.IsFull());
    this.Game.EffectTintActor(this, ED_ACTOR_EFFECT_TINTS.Heal, 0.5f);
    if (this.Game.effectHeal.prefab != null) this.ShowCustomEffectVisual(this.Game.effectHeal);
    this.OnHeal(e);
    return r;
  }

  /// <summary>
  /// Expires every stealth effect by zeroing activeUntil. ProgressEffects removes them later; the
  /// OnBreakStealth event fires only if the actor was stealthed.
  /// </summary>
  public void BreakStealth() {
    if (this.IsStealthed()) {
      foreach (EDActorEffect effect in this.Effects) {
        if (effect is EDActorEffectStealth) {
          effect.activeUntil = 0;
        }
      }
      this.OnBreakStealth(new EDActorEvent(this));
    }
  }

  /// <summary>
  /// Home floor level plus statModLevel. A home without a floor counts as level 1, and an actor
  /// without a home uses statModLevel alone.
  /// </summary>
  public virtual int StatLevel() {
    if (this.Home != null) {
      EDFloor F = this.Home.Floor;
      return ((F == null ? 1 : F.level) + this.statModLevel);
    }
    return this.statModLevel;
  }

  /// <summary>
  /// Adds n, then clamps the offset at 0 so health never exceeds max. With max 30 and offset -10,
  /// healing 15 gives 5, which clamps to 0 for health 30.
  /// </summary>
  public float StatModHealth(float n) {
    this.statModHealth += n;
    this.statModHealth = Mathf.Min(this.statModHealth, 0);
    return this.StatHealth();
  }

  public int StatCost() {
    return this.statCost;
  }

  public int StatCostScaled() {
    return this.Game.UnitHireCost(this.StatCost(), this.StatLevel());
  }

  public int StatCostScaled(int level) {
    return this.Game.UnitHireCost(this.StatCost(), level);
  }

  /// <summary>
  /// Converts a raw speed to a display integer by dividing by 0.3 and rounding: 1.0 gives 3.
  /// </summary>
  public int StatDisplaySpeed(float n) {
    return Mathf.RoundToInt(n / 0.3f);
  }

  public int StatDisplaySpeed() {
    return this.StatDisplaySpeed(this.movementSpeed);
  }

  /// <summary>
  /// Scales linearly with level, so doubling the level doubles max health; the current offset in
  /// statModHealth is not rescaled.
  /// </summary>
  public float StatMaxHealth() {
    return this.StatLevel() * this.statBaseHealth * EDGameValues.HP_MOD;
  }

  public float StatHealth() {
    return this.StatLevel() * this.statBaseHealth * EDGameValues.HP_MOD + this.statModHealth;
  }

  public float StatHealthPercentage() {
    return this.StatHealth() / this.StatMaxHealth();
  }

  public int StatPerimiterLimit() {
    return this.statPerimiterLimit;
  }

  public bool AtFullHealth() {
    return (this.StatHealthPercentage() >= 1.0f);
  }

  public float StatDamage() {
    return this.StatDamageFromValue(this.statBaseAttack + this.statModAttack);
  }

  /// <summary>
  /// Half the level times the base value, rounded up: level 3 with base 1 gives ceil(1.5) = 2.
  /// </summary>
  public float StatDamageFromValue(float b) {
    return Mathf.Ceil(this.StatLevel() * 0.5f * b);
  }

  /// <summary>
  /// Ranged reach is (base + mod) times half the manager width, so base 1 on a width of 20 reaches
  /// 10. Melee reach is 1 plus the range modifier.
  /// </summary>
  public float StatRange(ED_ATTACK_TYPES at) {
    if (at == ED_ATTACK_TYPES.Range) {
      return (this.statBaseRange + this.statModRange) * (manager.width / 2.0f);
    }
    return (1.0f + this.statModRange);
  }

  /// <summary>
  /// Returns the same per-frame distance as MovementSpeed, not a per-second value.
  /// </summary>
  public float StatSpeed() {
    return this.MovementSpeed();
  }

  public float StatDodgeChance() {
    return this.StatDisplaySpeed() * 5f;
  }

  public int StatCapacity() {
    return this.statBaseCapacity + this.statModCapacity;
  }

  public string DescriptiveName() {
    return this.name + " [Level " + this.StatLevel() + "]";
  }

  public ED_ATTACK_TYPES AttackType() {
    return (this.type == ED_UNIT_TYPES.AttackerRange ? ED_ATTACK_TYPES.Range : ED_ATTACK_TYPES.Melee);
  }

  /// <summary>
  /// Seeds the event with the stored modifier for that stat; onCalculateStatMod listeners may then
  /// change e.value. Stats outside the switch start from the event's default value.
  /// </summary>
  public float StatCalcModifier(ED_STAT_TYPES stat) {
    EDActorStatEvent e = new EDActorStatEvent(this, stat);
    switch (stat) {
      case ED_STAT_TYPES.Attack: e.value = this.statModAttack; break;
      case ED_STAT_TYPES.Health: e.value = this.statModHealth; break;
      case ED_STAT_TYPES.Speed: e.value = this.statModSpeed; break;
      case ED_STAT_TYPES.Range: e.value = this.statModRange; break;
      case ED_STAT_TYPES.Capacity: e.value = this.statModCapacity; break;
    }
    this.OnCalculateStatMod(e);
    return e.value;
  }

  /// <summary>
  /// Also rejects duplicates: an effect whose non-empty uid is already present refreshes the
  /// existing effect's timer instead. Only the stun, fear and fire immunity counters are consulted
  /// here.
  /// </summary>
  public bool ImmuneToEffect(EDActorEffect effect) {
    if (effect.uid != null && effect.uid != string.Empty) {
      foreach (EDActorEffect already in Effects) {
        if (already.uid == effect.uid) {
          already.ResetTimer();
          return true;
        }
      }
    }
    if (effect.GetEffectType() == ED_ACTOR_EFFECTS.Stun && this.state_immune_stun > 0) return true;
    if (effect.GetEffectType() == ED_ACTOR_EFFECTS.Feared && this.state_immune_feared > 0) return true;
    if (effect.GetEffectType() == ED_ACTOR_EFFECTS.OnFire && this.state_immune_on_fire > 0) return true;
    return false;
  }

  public EDActorEffect GetEffectByUID(string uid) {
    foreach (EDActorEffect effect in this.Effects) {
      if (effect.uid == uid) return effect;
    }
    return null;
  }

  public bool HasEffectByUID(string uid) {
    foreach (EDActorEffect effect in this.Effects) {
      if (effect.uid == uid) return true;
    }
    return false;
  }

  /// <summary>
  /// A rejected effect has its visual cleared and is still returned, so callers cannot tell from
  /// the return value whether it was applied.
  /// </summary>
  public EDActorEffect AddEffect(EDActorEffect effect) {
    if (this.ImmuneToEffect(effect)) {
      effect.ClearVisual();
      return effect;
    }
    this.Effects.Add(effect);
    effect.Activate();
    return effect;
  }

  /// <summary>
  /// Removes and deactivates at once, unlike ClearEffects, which defers to ProgressEffects.
  /// </summary>
  public EDActorEffect RemoveEffect(EDActorEffect effect) {
    this.Effects.Remove(effect);
    effect.Deactivate();
    return effect;
  }

  public EDActorEffect AddEffectStun(float duration) {
    EDActorEffect effect = new EDActorEffectStun();
    effect.Set(this, duration);
    return this.AddEffect(effect);
  }

  public EDActorEffect AddEffectFire(float duration) {
    EDActorEffect effect = new EDActorEffectOnFire();
    effect.Set(this, duration);
    return this.AddEffect(effect);
  }

  /// <summary>
  /// The fixed uid means a second daze refreshes the first one's timer through ImmuneToEffect
  /// rather than stacking.
  /// </summary>
  public EDActorEffect AddEffectDaze(float duration = 3.0f) {
    EDActorEffect effect = new EDActorEffectStun();
    effect.uid = "daze";
    effect.Set(this, duration);
    return this.AddEffect(effect);
  }

  public EDActorEffect AddEffectMindControl(float duration) {
    EDActorEffect effect = new EDActorEffectMindControl();
    effect.Set(this, duration);
    return this.AddEffect(effect);
  }

  /// <summary>
  /// Pushes accumulate but cannot exceed 2 in the positive direction; negative totals are not
  /// clamped by this call.
  /// </summary>
  public void ApplyKnockbackForce(float n) {
    this.knockback_force = Mathf.Min(2, this.knockback_force + n);
  }

  public bool IsKnockedBack() {
    return (this.knockback_force != 0);
  }

  public void CancelKnockback() {
    this.knockback_force = 0;
  }

  public bool IsLivingEntity() {
    return (this.type != ED_UNIT_TYPES.Trap);
  }

  public bool IsDead() {
    return this.dead;
  }

  public bool IsAlive() {
    return (!this.dead);
  }

  /// <summary>
  /// Only Melee, Magic and Ranged can be blocked; any other type, including Unknown, always gets
  /// through.
  /// </summary>
  public bool IsImmuneToDamage(ED_DAMAGE_TYPE dmg) {
    if (dmg == ED_DAMAGE_TYPE.Melee) return this.state_immune_damage_melee > 0;
    if (dmg == ED_DAMAGE_TYPE.Magic) return this.state_immune_damage_magic > 0;
    if (dmg == ED_DAMAGE_TYPE.Ranged) return this.state_immune_damage_range > 0;
    return false;
  }

  public bool IsBleeding() {
    return (this.state_bleeding > 0);
  }

  public bool IsPoisoned() {
    return (this.state_poisoned > 0);
  }

  public bool IsMindControlled() {
    return (this.state_mindcontrolled > 0);
  }

  public bool IsStunned() {
    return (this.state_stunned > 0);
  }

  public bool IsFeared() {
    return (this.state_feared > 0);
  }

  public bool IsOnFire() {
    return (this.state_on_fire > 0);
  }

  public bool CanMove() {
    return (!this.IsStunned());
  }

  public bool CanAct() {
    return (!this.IsStunned() && !this.IsFeared());
  }

  public bool IsStealthed() {
    return (this.state_stealthed > 0);
  }

  public bool IsAggresive() {
    return (!this.IsStealthed() || this.alwaysAggressive);
  }

  public bool IsInCombat() {
    return (this.offensiveTarget != null && !this.offensiveTarget.IsDead());
  }

  public bool IsMobile() {
    return (this.type == ED_UNIT_TYPES.Invader || this.type == ED_UNIT_TYPES.Gatherer || this.type == ED_UNIT_TYPES.Plunderer);
  }

  /// <summary>
  /// Actors on another floor never count as targetable. An asking actor without detect_stealth also
  /// cannot target a stealthed actor, and dead actors count only when includeDead is set.
  /// </summary>
  public bool Targetable(EDActorBase ByActor = null, bool includeDead = false) {
    if (ByActor != null) {
      if (ByActor.CurrentFloor() != this.CurrentFloor()) {
        return false;
      }
      if (ByActor.detect_stealth) {
        return this.targetable && (!this.dead || includeDead);
      } else {
        return this.targetable && !this.IsStealthed() && (!this.dead || includeDead);
      }
    } else {
      return this.targetable && (!this.dead || includeDead);
    }
  }

  /// <summary>
  /// Only heroes are selective. In melee they skip a target that just moved in their own direction;
  /// at range they skip any target that just moved. Every other unit type accepts any target.
  /// </summary>
  public bool IsSmartAttackTarget(EDActorBase actor, bool meleeAttack = true) {
    if (this.type == ED_UNIT_TYPES.Hero) {
      if (meleeAttack) {
        if (actor.MovedRecently() && actor.RecentMoveDirection() == this.RecentMoveDirection()) {
          return false;
        }
      } else {
        if (actor.MovedRecently()) {
          return false;
        }
      }
    }
    return true;
  }

  /// <summary>
  /// Counts as out of reach when this actor has moved in the last 0.1 seconds and is more than 0.5
  /// away horizontally.
  /// </summary>
  public bool OutOfReach(EDActorBase actor) {
    if (this.MovedRecently() && this.GetActorDistanceX(actor) > 0.5f) {
      return true;
    }
    return false;
  }

  public bool InDungeon() {
    return (this.CurrentFloor() != this.Game.Lair && this.CurrentFloor() != this.Game.Overworld);
  }

  public bool IsWithinDungeonBounds() {
    return (this.Left() > manager.left && this.Right() < manager.right);
  }

  /// <summary>
  /// The indicator is created on demand above the collider's top edge and destroyed when the state
  /// ends. MC and bleeding use the same pattern.
  /// </summary>
  public bool TogglePoisonIndicator(bool b) {
    if (this.PoisonIndicator == null && b) {
      this.PoisonIndicator = ((GameObject) Instantiate(this.Game.effectIndicatorPoisoned)).GetComponent<EDGameEntity>();
      this.PoisonIndicator.SetParent(this.gameObject, -1);
      this.PoisonIndicator.Move(-0.1f, this.collider2D.bounds.size.y + 0.2f);
    } else if (this.PoisonIndicator != null && !b) {
      Destroy(this.PoisonIndicator.gameObject);
    }
    return b;
  }

  public bool ToggleMCIndicator(bool b) {
    if (this.MCIndicator == null && b) {
      this.MCIndicator = ((GameObject) Instantiate(this.Game.effectIndicatorMC)).GetComponent<EDGameEntity>();
      this.MCIndicator.SetParent(this.gameObject, -1);
      this.MCIndicator.Move(-0.0f, this.collider2D.bounds.size.y + 0.2f);
    } else if (this.MCIndicator != null && !b) {
      Destroy(this.MCIndicator.gameObject);
    }
    return b;
  }

  public bool ToggleBleedingIndicator(bool b) {
    if (this.BleedingIndicator == null && b) {
      this.BleedingIndicator = ((GameObject) Instantiate(this.Game.effectIndicatorBleeding)).GetComponent<EDGameEntity>();
      this.BleedingIndicator.SetParent(this.gameObject, -1);
      this.BleedingIndicator.Move(-0.1f, this.collider2D.bounds.size.y + 0.2f);
    } else if (this.BleedingIndicator != null && !b) {
      Destroy(this.BleedingIndicator.gameObject);
    }
    return b;
  }

  public EDGameEntity ShowCustomEffectVisual(EDEffectVisualConfig config) {
    return this.ShowCustomEffectVisual(config.prefab, config.anchor, config.offset, config.duration, config.space == ED_SPACE.Local);
  }

  /// <summary>
  /// Visuals lasting 2 seconds or less, including 0, are skipped and return null when the actor is
  /// outside the camera scope. The anchor scales the collider size: anchor (0,1) with offset
  /// (0,0.2) and height 1.5 gives y 1.7. Local visuals follow the actor, while others are parented
  /// to its floor at its position. A duration of 0 means no automatic destruction.
  /// </summary>
  public EDGameEntity ShowCustomEffectVisual(GameObject visual, Vector2 anchor, Vector3 offset, float duration = 5.0f, bool local = true) {
    if (duration <= 2 && !this.Game.IsInsideCameraScope(this, 2)) return null;
    EDGameEntity E = ((GameObject) Instantiate(visual)).GetComponent<EDGameEntity>();
    if (E != null) {
      if (local) {
        E.SetParent(this.gameObject, -1);
        Vector2 pos = new Vector2(offset.x, offset.y);
        pos.y += (this.collider2D.bounds.size.y * anchor.y);
        pos.x += (this.collider2D.bounds.size.x * anchor.x);
        E.Move(pos.x, pos.y, -4f);
      } else {
        E.SetParent(this.transform.parent.gameObject, -1);
        Vector2 pos = new Vector2(this.X() + offset.x, this.Y() + offset.y);
        pos.y += (this.collider2D.bounds.size.y * anchor.y);
        pos.x += (this.collider2D.bounds.size.x * anchor.x);
        E.Move(pos.x, pos.y, -4f);
      }
      if (duration > 0) {
        Destroy(E.gameObject, duration);
      }
    }
    return E;
  }

  /// <summary>
  /// The bolt runs from the top of the screen straight down to the actor's world position. The
  /// built-in impact hook is subscribed before any caller handler, so the impact visual is shown
  /// first.
  /// </summary>
  public EDLightningBase ShowLightningStrikeVisual(GameObject visual, EDLightningEventHandler handler = null, ED_DIRECTION dir = ED_DIRECTION.Up) {
    EDLightningBase lightning = ((GameObject) Instantiate(visual)).GetComponent<EDLightningBase>();
    lightning.targetActor = this;
    lightning.onConnect += this.Hook_LightningImpact;
    if (handler != null) lightning.onConnect += handler;
    lightning.Set(new Vector3(this.transform.position.x, manager.top, -10), new Vector3(this.transform.position.x, this.transform.position.y, -10));
    return lightning;
  }

  public void Hook_LightningImpact(object sender, EDLightningEvent e) {
    if (e.lightning.impactVisual != null) {
      this.ShowCustomEffectVisual(e.lightning.impactVisual, Vector2.zero, Vector3.zero, 2f);
    }
  }

  // save/load
  public void LoadAIStates(List<EDSaverAIState> states) {
    if (states == null) return;
    foreach (EDSaverAIState aiState in states) {
      foreach (EDActorAI ai in this.AIList) {
        if (ai.GetUID() == aiState.name) {
          ai.LoadFromSaverObject(aiState);
          break;
        }
      }
    }
  }

  /// <summary>
  /// Restores animation and spawn id before AI states, so the later EnableAI keeps the saved id.
  /// Health goes through StatModHealth and is therefore clamped at full. Effects are rebuilt from
  /// saved prefab data and re-added through AddEffect, so immunity and uid rules apply again.
  /// Delayed death resumes as seconds from now. An actor loaded with no health dies silently via
  /// skipBDEV, with no kill credit or floor notification.
  /// </summary>
  public void Load(EDSaverActor data) {
    this.SetVisual(data.animation);
    this.SetSpawnId(data.spawnId);
    this.LoadAIStates(data.aiStates);
    this.StatModHealth(data.statModHealth);
    this.statModLevel = data.statModLevel;
    if (data.ai) this.EnableAI();
    if (data.effects != null) {
      foreach (EDSaverActorEffect effectJson in data.effects) {
        EDActorEffectPrefab effectPrefab = new EDActorEffectPrefab() {
          effectType = effectJson.effect,
          statType = effectJson.statType,
          resourceType = effectJson.resourceType,
          duration = effectJson.duration,
          amount = effectJson.amount,
          uid = effectJson.id
        };
        if (effectJson.visual != null) {
          effectPrefab.visual = Resources.Load(effectJson.visual.id) as GameObject;
          effectPrefab.visualAnchor = effectJson.visual.anchor.ToVector();
          effectPrefab.visualDuration = effectJson.duration;
          effectPrefab.visualOffset = effectJson.visual.offset.ToVector();
        }
        EDActorEffect effect = effectPrefab.SpawnEffect(this);
        if (effectJson.sourceActor != null) {
          effect.sourceActorLevel = effectJson.sourceActor.level;
        }
        this.AddEffect(effect);
      }
    }
    if (data.delayedDeath) {
      Debug.Log("Loading Delayed Death for " + this + " " + data.delayedDeathT);
      this.DelayedDeath(data.delayedDeathT);
    }
    this.Flip(data.flip);
    if (this.StatHealth() <= 0) {
      this.Death(ED_ACTOR_DEATH_SOURCES.Unknown, null, false, true);
    } else {
      this.HealthGauge.SetState(this.StatHealth() / this.StatMaxHealth());
      this.HealthGauge.Toggle(!this.HealthGauge.IsFull());
    }
  }

  public void ActionText(ED_ACTION_TEXT type, string text) {
    this.Game.ActionText(this, type, text);
  }

  /// <summary>
  /// Only one bubble is kept per actor; setting a new one destroys the previous bubble's object.
  /// </summary>
  public void ClearChatBubble() {
    if (this.ChatBubble != null) Destroy(this.ChatBubble.gameObject);
  }

  public void SetChatBubble(EDUIChatBubble bubble) {
    this.ClearChatBubble();
    this.ChatBubble = bubble;
  }

  public void ChatSometimes(string text, float chance = 0.3f) {
    this.Game.ChatManagerRequestBubbleSometimes(this, text, chance);
  }

  public void Chat(string text, bool force = false) {
    this.Game.ChatManagerRequestBubble(this, text, force);
  }

  public void ChatSometimes(EDActorAIChatBehaviourLine line) {
    this.ChatSometimes(line.text, EDResolve.ResolveChatChance(line.chance));
  }

  public void Chat(EDActorAIChatBehaviourLine line, bool force = false) {
    this.Chat(line.text, force);
  }

  /// <summary>
  /// Copies the keys into a new list, so callers can change it without touching the stored flags.
  /// </summary>
  public List<string> GetExtra() {
    List<string> r = new List<string>();
    foreach (string key in Extra.Keys) {
      r.Add(key);
    }
    return r;
  }

  public void SetExtra(string id, bool b = true) {
    Extra[id] = b;
  }

  public bool ChannelingGaugeActive() {
    return (this.ChannelingGauge != null && this.ChannelingGauge.value > 0);
  }

  /// <summary>
  /// Created on first request just below the actor, empty and hidden.
  /// </summary>
  public EDStatGauge GetChannelingGauge() {
    if (this.ChannelingGauge == null) {
      this.ChannelingGauge = (Object.Instantiate(Game.unitGaugeChanneling) as GameObject).GetComponent<EDStatGauge>();
      this.ChannelingGauge.SetParent(this.gameObject, -1);
      this.ChannelingGauge.Move(0, -0.2f, -3);
      this.ChannelingGauge.SetState(0);
      this.ChannelingGauge.Toggle(false);
    }
    return this.ChannelingGauge;
  }

  /// <summary>
  /// n is progress from 0 to 1. The gauge is visible only strictly between those values, so it
  /// hides both before channeling starts and once it completes.
  /// </summary>
  public void UpdateChannelingGauge(float n) {
    EDStatGauge g = this.GetChannelingGauge();
    g.SetState(n);
    if (n == 0 || n >= 1) g.Toggle(false);
    else g.Toggle(true);
  }
}
