/*
 * Popup for an existing unit. SetActor shows the unit's stats and visual on one tab and, when its
 * EDActorManagable names an upgradesTo prefab, shows the upgrade's stats, visual and gold price on
 * a second tab; otherwise the upgrade side collapses to a hint. SetInfo fills both columns,
 * computes the upgrade price into the shared cost field and shows modifier labels for stats that
 * differ from base. The upgrade button spends that cost and swaps the unit for its upgrade, while
 * dismiss plays a lightning effect whose completion kills the unit. Prepare destroys both visuals
 * and zeroes cost; Setup must run first to find the children.
 */
using UnityEngine;

public class EDUIManageUnit : WombatElement {
	private WombatLabel labelName;
	private WombatLabel labelType;
	private WombatLabel labelInfo;
	private WombatLabel labelStatHealth;
	private WombatLabel labelStatAttack;
	private WombatLabel labelStatRange;
	private WombatLabel labelStatCapacity;
	private WombatLabel labelStatSpeed;

	private WombatLabel labelModHealth;
	private WombatLabel labelModAttack;
	private WombatLabel labelModRange;
	private WombatLabel labelModCapacity;
	private WombatLabel labelModSpeed;

	Transform tab;
	Transform tabUpgrade;

	private WombatLabel labelUpgradeName;
	private WombatLabel labelUpgradeType;
	private WombatLabel labelUpgradeInfo;
	private WombatLabel labelUpgradeStatHealth;
	private WombatLabel labelUpgradeStatAttack;
	private WombatLabel labelUpgradeStatRange;
	private WombatLabel labelUpgradeStatCapacity;
	private WombatLabel labelUpgradeStatSpeed;
	private WombatLabel labelUpgradeStatCost;
	private WombatLabel labelUpgradeHint;
	private WombatInputBlocker shim;

	private WombatButton buttonUpgrade;

	private WombatButton buttonDismiss;


	/// <summary>
	/// Upgrade source for targetActor; it is null when the unit has no EDActorManagable, which
	/// leaves upgrading unavailable.
	/// </summary>
	private EDActorManagable actorManagable;
	private EDUnitBase actorVisualCurrent;
	private EDUnitBase actorVisualUpgrade;
	private EDActorBase targetActor;
	/// <summary>
	/// Gold price of the upgrade, set in SetInfo and spent by UpgradeUnit; with no upgrade it keeps
	/// its previous value, which is 0 after Prepare.
	/// </summary>
	private int cost;

	private EDGame Game;

	public AudioClip audioUpgrade;
	public AudioClip audioDismiss;

	// Use this for initialization
	void Awake () {
		Setup();
	}
	void Start () {
		Init();	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Setup() {
		base.Setup();
		labelName = FindChild<WombatLabel>("label-name");
		labelType = FindChild<WombatLabel>("label-type");
		labelInfo = FindChild<WombatLabel>("label-info");
		labelStatHealth = FindChild<WombatLabel>("label-health");
		labelStatAttack= FindChild<WombatLabel>("label-attack");
		labelStatRange = FindChild<WombatLabel>("label-range");
		labelStatCapacity = FindChild<WombatLabel>("label-capacity");
		labelStatSpeed = FindChild<WombatLabel>("label-speed");

		labelModHealth = FindChild<WombatLabel>("label-mod-health");
		labelModAttack = FindChild<WombatLabel>("label-mod-attack");
		labelModRange = FindChild<WombatLabel>("label-mod-range");
		labelModCapacity = FindChild<WombatLabel>("label-mod-capacity");
		labelModSpeed = FindChild<WombatLabel>("label-mod-speed");

		labelUpgradeName = FindChild<WombatLabel>("label-upgrade-name");
		labelUpgradeType = FindChild<WombatLabel>("label-upgrade-type");
		labelUpgradeInfo = FindChild<WombatLabel>("label-upgrade-info");
		labelUpgradeHint = FindChild<WombatLabel>("label-upgrade-hint");
		labelUpgradeStatHealth = FindChild<WombatLabel>("label-upgrade-health");
		labelUpgradeStatAttack= FindChild<WombatLabel>("label-upgrade-attack");
		labelUpgradeStatRange = FindChild<WombatLabel>("label-upgrade-range");
		labelUpgradeStatCapacity = FindChild<WombatLabel>("label-upgrade-capacity");
		labelUpgradeStatSpeed = FindChild<WombatLabel>("label-upgrade-speed");
		labelUpgradeStatCost = FindChild<WombatLabel>("label-upgrade-cost");
		shim = FindChild<WombatInputBlocker>("shim");

		buttonUpgrade = FindChild<WombatButton>("button-upgrade");
		buttonDismiss = FindChild<WombatButton>("button-dismiss");

		tab = transform.Find("tab");
		tabUpgrade = transform.Find("tab-upgrade");

		Game = (EDGame)manager.Game;
	}

	public void Init() {
		base.Init();


		buttonUpgrade.onClick += Hook_ClickUpgrade;
		buttonDismiss.onClick += Hook_ClickDismiss;

		shim.onBlock += Hook_Close;

		Game = (EDGame)manager.Game;
	}

	public override void Prepare() {

		if (actorVisualCurrent != null) {
			Destroy(actorVisualCurrent.gameObject);
		}

		if (actorVisualUpgrade != null) {
			Destroy(actorVisualUpgrade.gameObject);
		}

		targetActor = null;
		cost = 0;
	}

	public void SetActor(EDActorBase actor) {

		actorManagable = actor.GetComponent<EDActorManagable>();

		targetActor = actor;

		// Both the component and its upgradesTo must exist for an upgrade to be offered.
		bool hasUpgrade = (actorManagable != null && actorManagable.upgradesTo != null);

		// All modifier labels start closed, and SetInfo reopens only those that have a modifier to
		// show.
		labelModAttack.Close();
		labelModHealth.Close();
		labelModCapacity.Close();
		labelModRange.Close();
		labelModSpeed.Close();

		labelUpgradeHint.Close();

		// Every optional stat label is reopened before the type switch, because an earlier
		// SetActor may have closed some.
		labelStatAttack.Show();
		labelStatCapacity.Show();
		labelStatRange.Show();
		labelStatSpeed.Show();
		labelUpgradeStatAttack.Show();
		labelUpgradeStatCapacity.Show();
		labelUpgradeStatRange.Show();
		labelUpgradeStatSpeed.Show();

		// Hides the stats that do not apply to the current unit's type in both columns; types not
		// listed show all of them.
		switch (actor.type) {
		
		case ED_UNIT_TYPES.AttackerMelee:
			labelStatCapacity.Close();
			labelStatRange.Close();
			labelUpgradeStatCapacity.Close();
			labelUpgradeStatRange.Close();
			break;
		
		case ED_UNIT_TYPES.AttackerRange:
			labelStatCapacity.Close();
			labelUpgradeStatSpeed.Close();
			labelUpgradeStatCapacity.Close();
			break;

		case ED_UNIT_TYPES.Gatherer:

			labelStatAttack.Close();
			labelStatRange.Close();
			labelUpgradeStatAttack.Close();
			labelUpgradeStatRange.Close();
			break;
		
		case ED_UNIT_TYPES.Plunderer:
			labelStatRange.Close();
			labelUpgradeStatRange.Close();
			break;

		case ED_UNIT_TYPES.Invader:
		case ED_UNIT_TYPES.Patrol:
			labelStatRange.Close();
			labelStatCapacity.Close();
			labelUpgradeStatRange.Close();
			labelUpgradeStatCapacity.Close();
			break;
		}

		// The shown figure is a fresh copy of actor.visual parented under the tab and placed just
		// above its bottom edge.
		actorVisualCurrent = (Instantiate(actor.visual) as GameObject).GetComponent<EDUnitBase>();
		actorVisualCurrent.SetParent(tab.gameObject, -1f);
		actorVisualCurrent.Move(0f, -tab.renderer.bounds.size.y/2f + .1f);


		if (!hasUpgrade) {
			buttonUpgrade.Close();
			// With no upgrade, SetInfo fills only the current column and leaves cost untouched.
			SetInfo(null);
			labelUpgradeName.Close();
			labelUpgradeStatCost.Close();
			labelUpgradeStatAttack.Close();
			labelUpgradeStatCapacity.Close();
			labelUpgradeStatRange.Close();
			labelUpgradeStatSpeed.Close();
			labelUpgradeType.Close();
			labelUpgradeStatHealth.Close();
			labelUpgradeHint.Show();
			labelUpgradeInfo.Close();
		}

		else {
			// The upgrade prefab is instantiated only so its stats and visual can be read, and it
			// is destroyed after SetInfo has read them.
			EDActorBase upgrade = (Instantiate(actorManagable.upgradesTo) as GameObject).GetComponent<EDActorBase>();
			actorVisualUpgrade = (Instantiate(upgrade.visual) as GameObject).GetComponent<EDUnitBase>();
			buttonUpgrade.Show();
			SetInfo(upgrade);
			Destroy(upgrade.gameObject);
			actorVisualUpgrade.SetParent(tabUpgrade.gameObject, -1f);
			actorVisualUpgrade.Move(0f, -tabUpgrade.renderer.bounds.size.y/2f + .1f);
			labelUpgradeName.Show();
			labelUpgradeInfo.Show();
			labelUpgradeStatCost.Show();
			labelUpgradeType.Show();
			labelUpgradeStatHealth.Show();
			labelUpgradeHint.Close();
		}
	}

	public void SetInfo(EDActorBase upgradeActor) {


		// targetActor must already be set by SetActor; upgradeActor may be null, which skips the
		// upgrade column.
		EDActorBase actor = targetActor;

		labelName.SetText(actor.name);
		labelType.SetText(actor.ResolveUnitType(true));
		labelInfo.SetText(actor.info);
		labelStatAttack.SetText(actor.statBaseAttack, false);
		labelStatSpeed.SetText(actor.StatDisplaySpeed());
		labelStatHealth.SetText(actor.statBaseHealth, false);
		labelStatCapacity.SetText(actor.statBaseCapacity);
		labelStatRange.SetText(actor.statBaseRange, false);

		if (upgradeActor != null) {
			labelUpgradeName.SetText(upgradeActor.name);
			labelUpgradeType.SetText(upgradeActor.ResolveUnitType(true));
			labelUpgradeInfo.SetText(upgradeActor.info);
			labelUpgradeStatAttack.SetText(upgradeActor.statBaseAttack, false);
			labelUpgradeStatSpeed.SetText(upgradeActor.StatDisplaySpeed());
			labelUpgradeStatHealth.SetText(upgradeActor.statBaseHealth, false);
			labelUpgradeStatCapacity.SetText(upgradeActor.statBaseCapacity);
			labelUpgradeStatRange.SetText(upgradeActor.statBaseRange, false);
			// The upgrade price is the upgrade's cost scaled to the unit's current level, minus
			// what the unit already costs. For example, 150 - 100 gives 50 gold.
			cost = upgradeActor.StatCostScaled(targetActor.StatLevel()) - targetActor.StatCostScaled();
			labelUpgradeStatCost.SetText(cost.ToString());
		}

		// Both type labels take the colour of the current unit's type.
		switch (actor.type) {
		
		case ED_UNIT_TYPES.AttackerMelee:
		case ED_UNIT_TYPES.AttackerRange:
			labelType.SetColor(Game.colorUnitTypeAttacker);
			labelUpgradeType.SetColor(Game.colorUnitTypeAttacker);
			break;
		
		
		case ED_UNIT_TYPES.Gatherer:
			labelType.SetColor(Game.colorUnitTypeGatherer);
			labelUpgradeType.SetColor(Game.colorUnitTypeGatherer);
			break;

		case ED_UNIT_TYPES.Invader:
			labelType.SetColor(Game.colorUnitTypeInvader);
			labelUpgradeType.SetColor(Game.colorUnitTypeInvader);
			break;

		case ED_UNIT_TYPES.Plunderer:
			labelType.SetColor(Game.colorUnitTypePlunderer);
			labelUpgradeType.SetColor(Game.colorUnitTypePlunderer);
			break;

		case ED_UNIT_TYPES.Patrol:
			labelType.SetColor(Game.colorUnitTypePatrol);
			labelUpgradeType.SetColor(Game.colorUnitTypePatrol);
			break;
		}

		// Modifiers are read from the live unit. Each modifier label appears only when its stat
		// label is open, so a stat hidden by type also hides its modifier.
		float attack = actor.StatCalcModifier(ED_STAT_TYPES.Attack);
		float health = actor.StatCalcModifier(ED_STAT_TYPES.Health);
		float speed = actor.StatCalcModifier(ED_STAT_TYPES.Speed);
		float range = actor.StatCalcModifier(ED_STAT_TYPES.Range);
		float capacity = actor.StatCalcModifier(ED_STAT_TYPES.Capacity);

		// Attack, speed, range and capacity show any nonzero modifier; health shows only a
		// positive one.
		if (attack != 0 && labelStatAttack.IsActive()) {
			labelModAttack.Show();
			labelModAttack.SetText(attack, true);
		}
		if (health > 0 && labelStatHealth.IsActive()) {
			labelModHealth.Show();
			labelModHealth.SetText(health, true);
		}
		if (speed != 0 && labelStatSpeed.IsActive()) {
			labelModSpeed.Show();
			// The speed modifier goes through StatDisplaySpeed so it uses the same scale as the
			// displayed speed stat.
			labelModSpeed.SetText((float)actor.StatDisplaySpeed(speed), true);
		}
		if (range != 0 && labelStatRange.IsActive()) {
			labelModRange.Show();
			labelModRange.SetText(range, true);
		}
		if (capacity != 0 && labelStatCapacity.IsActive()) {
			labelModCapacity.Show();
			labelModCapacity.SetText(capacity, true);
		}
	}

	public void UpgradeUnit() {

		// Does nothing after Prepare has cleared targetActor, or for a unit that has no upgrade.
		if (targetActor != null  && actorManagable != null && actorManagable.upgradesTo != null) {
			EDGame g = (EDGame)manager.Game;

			// If SpendGold fails, nothing changes and the popup stays open.
			if (g.SpendGold(cost)) {
				// ReplaceWith returns the new actor, and the upgrade effect is shown on that
				// actor.
				EDActorBase actor = targetActor.ReplaceWith(actorManagable.upgradesTo);
				manager.audio.PlayOneShot(audioUpgrade);
				actor.ShowCustomEffectVisual(g.effectUpgrade);
				g.statCreaturesHired++;
				// Score grows with the price paid: UPGRADE_UNIT times cost.
				g.IncreaseScore(EDScoreTable.UPGRADE_UNIT * cost);
				Close();
			}
		}
	}

	public void DismissUnit() {
		if (targetActor != null) {

			// Death waits until the lightning effect reports done, but the popup closes at once.
			targetActor.ShowLightningStrikeVisual(Game.effectDismissLightningStrike, null, ED_DIRECTION.Up).onDone += Hook_DismissEffect;
	
			manager.audio.PlayOneShot(audioDismiss);
			Close();
		}
	}
		public void Hook_DismissEffect(object sender, EDLightningEvent e) {
			// Reads the unit from the lightning event rather than from this popup's fields, which
			// Prepare may have cleared by then.
			e.lightning.targetActor.Death(ED_ACTOR_DEATH_SOURCES.Dismissal, null, false, false);
		}

	// Hooks
	

		public void Hook_ClickDismiss(object sender, WombatInputEvent e) {
			DismissUnit();
		}
		public void Hook_ClickUpgrade(object sender, WombatInputEvent e) {
			UpgradeUnit();
		}
		public void Hook_Close(object sender, WombatInputEvent e) {
			Close();
		}
}
