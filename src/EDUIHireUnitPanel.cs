/*
 * Shows a three-tier hire preview. SetActor takes a unit prefab and follows its upgradesTo chain
 * twice, putting a live copy of each tier on one of three tabs. Clicking a tab runs SelectActor,
 * which fills the name, type, info and stat labels from that copy, highlights the tab sprite and
 * records the chosen prefab and copy. Clicking the panel itself raises onHire with the chosen
 * prefab, its cost scaled by the level given to SetActor, and its name. Prepare destroys the
 * copies and clears the selection so the panel can be filled again, and Setup must run first
 * because it finds the children and sizes the arrays.
 */
using UnityEngine;

public delegate void EDHireUnitEventHandler(object sender, EDHireUnitEvent e);

public class EDUIHireUnitPanel : WombatButton {
	private WombatLabel labelName;
	private WombatLabel labelType;
	private WombatLabel labelInfo;
	private WombatLabel labelStatHealth;
	private WombatLabel labelStatAttack;
	private WombatLabel labelStatRange;
	private WombatLabel labelStatCapacity;
	private WombatLabel labelStatSpeed;
	private WombatLabel labelStatCost;
	private WombatLabel labelHelp;

	public Sprite tabActive;
	public Sprite tabInactive;

	private WombatButton[] tabs;
	private GameObject[] actorPrefabs;
	private EDActorBase[] actors;
	/// <summary>
	/// Index of the selected tab, 0 to 2, matching the indexes of actors and actorPrefabs.
	/// </summary>
	private int selectedActor;

	public GameObject testActor;

	/// <summary>
	/// Prefab of the selected tier; Hook_HireClick raises nothing while this is null, as it is
	/// after Prepare.
	/// </summary>
	private GameObject targetActor;
	/// <summary>
	/// Preview copy of the selected tier, read only to price the hire.
	/// </summary>
	private EDActorBase targetActorInstance;

	private EDGame Game;

	/// <summary>
	/// Level passed to SetActor; every displayed and hired cost is StatCostScaled at this level.
	/// </summary>
	private int level;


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
		labelStatAttack = FindChild<WombatLabel>("label-attack");
		labelStatRange = FindChild<WombatLabel>("label-range");
		labelStatCapacity = FindChild<WombatLabel>("label-capacity");
		labelStatSpeed = FindChild<WombatLabel>("label-speed");
		labelStatCost = FindChild<WombatLabel>("label-cost");
		labelHelp = FindChild<WombatLabel>("label-help");

		Game = (EDGame)manager.Game;

		// All three arrays share one index per tier: tab i shows actors[i], which is a copy of
		// actorPrefabs[i].
		tabs = new WombatButton[3];
		actors = new EDActorBase[3];
		actorPrefabs = new GameObject[3];
		for (int i=0;i<tabs.Length;i++) {
			tabs[i] = FindChild<WombatButton>("tab-"+i);
			// wombatId carries the tab index so Hook_TabClick can map a click back to its tier.
			tabs[i].wombatId = i;

			tabs[i].onClick += Hook_TabClick;
		}

		onClick += Hook_HireClick;


	}

	public void Init() {
		base.Init();

		Game = (EDGame)manager.Game;

		// When testActor is assigned, the panel previews that unit at level 1 without waiting for
		// a caller.
		if (testActor != null) {
			SetActor(testActor, 1);
		}
	}
	public override void Prepare() {

		// Releases every tier's preview copy and forgets its prefab, so a following SetActor
		// starts from empty slots.
		for (int i=0; i<actorPrefabs.Length; i++) {
			if (actorPrefabs[i] != null) {
				actorPrefabs[i] = null;
			}

			if (actors[i] != null) {
				Destroy(actors[i].gameObject);
				actors[i] = null;
			}
		}
		if (targetActorInstance != null) {
			Destroy(targetActorInstance.gameObject);
			targetActorInstance = null;
		}
		
		selectedActor = 0;
		targetActor = null;
	}

	/// <summary>
	/// Precondition: actorPrefab and its first upgrade must both carry an EDActorManagable with
	/// upgradesTo set, because each link of the chain is instantiated directly.
	/// </summary>
	public void SetActor(GameObject actorPrefab, int l) {

		level = l;

		actorPrefabs[0] = actorPrefab;
		actors[0] = (Instantiate(actorPrefab) as GameObject).GetComponent<EDActorBase>();
		actors[0].SetParent(tabs[0].gameObject);
		// Places the copy near the tab's bottom edge and in front of it. For a tab 2 units tall, y
		// is -1 + 0.1 = -0.9 and z is -2.
		actors[0].Move(0f, -tabs[0].renderer.bounds.size.y/2f + .1f, -2f);
		actors[0].DestroyAIComponents();

		EDActorManagable m = actors[0].GetComponent<EDActorManagable>();

		actorPrefabs[1] = m.upgradesTo;
		actors[1] = (Instantiate( m.upgradesTo ) as GameObject).GetComponent<EDActorBase>();
		actors[1].SetParent(tabs[1].gameObject);
		actors[1].Move(0f, -tabs[1].renderer.bounds.size.y/2f + .1f, -2f);
		actors[1].DestroyAIComponents();

		m = actors[1].GetComponent<EDActorManagable>();

		actorPrefabs[2] = m.upgradesTo;
		actors[2] = (Instantiate( m.upgradesTo ) as GameObject).GetComponent<EDActorBase>();
		actors[2].SetParent(tabs[2].gameObject);
		actors[2].Move(0f, -tabs[2].renderer.bounds.size.y/2f + .1f, -2f);
		actors[2].DestroyAIComponents();

		// Tier 0 is selected first, so the labels and onHire default to the base unit.
		SelectActor(0);

		// All optional stat labels are reopened before the switch, because an earlier SetActor may
		// have closed some; types not listed keep all four visible.
		labelStatAttack.Show();
		labelStatCapacity.Show();
		labelStatRange.Show();
		labelStatSpeed.Show();

		// Visibility follows the base tier's type for all three tabs, and health and cost are
		// never hidden here.
		switch (actors[0].type) {

		case ED_UNIT_TYPES.AttackerMelee:
			labelStatSpeed.Close();
			labelStatCapacity.Close();
			labelStatRange.Close();
			break;

		case ED_UNIT_TYPES.AttackerRange:
			labelStatSpeed.Close();
			labelStatCapacity.Close();
			break;
		case ED_UNIT_TYPES.Gatherer:
			labelStatAttack.Close();
			labelStatRange.Close();
			break;
		
		case ED_UNIT_TYPES.Plunderer:
			labelStatRange.Close();
			break;

		case ED_UNIT_TYPES.Invader:
		case ED_UNIT_TYPES.Patrol:
			labelStatRange.Close();
			labelStatCapacity.Close();
			break;
		}
	}

	public void SetInfo(EDActorBase actor) {
		labelName.SetText(actor.name);
		labelType.SetText(actor.ResolveUnitType(true));
		labelInfo.SetText(actor.info);
		// The help label appears only when the unit has no info text.
		if (actor.info == string.Empty) {
			labelHelp.Show();
		} else {
			labelHelp.Close();
		}
		switch (actor.type) {

		case ED_UNIT_TYPES.AttackerMelee:
		case ED_UNIT_TYPES.AttackerRange:
			labelType.SetColor(Game.colorUnitTypeAttacker);
			break;
		
		
		case ED_UNIT_TYPES.Gatherer:
			labelType.SetColor(Game.colorUnitTypeGatherer);
			break;

		case ED_UNIT_TYPES.Invader:
			labelType.SetColor(Game.colorUnitTypeInvader);
			break;

		case ED_UNIT_TYPES.Plunderer:
			labelType.SetColor(Game.colorUnitTypePlunderer);
			break;

		case ED_UNIT_TYPES.Patrol:
			labelType.SetColor(Game.colorUnitTypePatrol);
			break;
		}

		// Cost is the only figure scaled by level; the other stats show base values.
		labelStatCost.SetText(actor.StatCostScaled(level).ToString());
		labelStatAttack.SetText(actor.statBaseAttack.ToString());
		labelStatSpeed.SetText(actor.StatDisplaySpeed().ToString());
		labelStatHealth.SetText(actor.statBaseHealth.ToString());
		labelStatCapacity.SetText(actor.statBaseCapacity.ToString());
		labelStatRange.SetText(actor.statBaseRange.ToString());
	}

	public void SelectActor(int x) {
		SetInfo(actors[x]);
		int i =0;
		// Only the selected tab gets tabActive; every other tab reverts to tabInactive.
		for (i=0;i<tabs.Length;i++) {
			( tabs[i].GetComponent<SpriteRenderer>() ).sprite = i == x ? tabActive : tabInactive;
		}
		selectedActor = x;
		targetActor = actorPrefabs[x];
		targetActorInstance = actors[x];
	}

	// Hooks
	public event EDHireUnitEventHandler onHire;

	public void Hook_TabClick(object sender, WombatInputEvent e) {
		WombatButton b = (WombatButton)sender;
		// wombatId was set to the tab index in Setup, so clicking tab-2 selects actors[2].
		SelectActor(b.wombatId);
	}

	public void Hook_HireClick(object sender, WombatInputEvent e) {
		// The price comes from the preview copy at the stored level, while the prefab itself is
		// what gets hired.
		if (targetActor != null) {
			OnHire(new EDHireUnitEvent(targetActor, targetActorInstance.StatCostScaled(level), targetActorInstance.name, false));
		}
	}

	// Event Propagators
	public void OnHire(EDHireUnitEvent e) {
		if (onHire != null) {
			onHire(this, e);
		}
	}
}
