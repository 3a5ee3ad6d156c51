/*
 * Trap management popup. SetActor shows the trap's source prefab in an embedded hire panel and the
 * crystal cost of removing a trap on its floor. The dismiss button spends that cost, and only if
 * the spend succeeds does it play the destruction effect, wipe the hero trap memory for that floor
 * level, kill the trap as a dismissal and close. A click on the shim closes the popup without
 * acting.
 */
using UnityEngine;

public class EDUIManageTrap : WombatElement {

	private WombatButton buttonDismiss;
	private WombatLabel labelCost;
	private WombatInputBlocker shim;

	private EDUIHireTrapPanel trapPanel;
	EDActorTrap manageActor;

	// Use this for initialization
	void Start () {
		Init();
	}

	void Awake() {
		Setup();
	}


	public void Setup() {
		base.Setup();

		buttonDismiss = FindChild<WombatButton>("button-dismiss");

		trapPanel = FindChild<EDUIHireTrapPanel>("panel-trap");
		labelCost = FindChild<WombatLabel>("label-cost");

		shim = FindChild<WombatInputBlocker>("shim");
	}
	public void Init() {
		base.Init();

		shim.onBlock += delegate(object sender, WombatInputEvent e) {
			Close();
		};

		buttonDismiss.onClick += delegate(object sender, WombatInputEvent e) {
			if (manageActor != null) {
				EDCostConfig c = manageActor.Game.TrapDestroyCost(manageActor.CurrentFloor().level);
				if (manageActor.Game.SpendCost( c )) {
					manageActor.CurrentFloor().DisplayTrapDestructionEffect(manageActor);
					manageActor.Game.GetHeroTrapMemoryManager().WipeMemory(manageActor.CurrentFloor().level);
					manageActor.Death(ED_ACTOR_DEATH_SOURCES.Dismissal, null, false, false);
					Close ();
				}
			}
		};
	}

	public void SetActor(EDActorTrap actor) {
		manageActor = actor;

		trapPanel.SetActor(actor.fromPrefab);

		labelCost.SetText( actor.Game.TrapDestroyCost( actor.CurrentFloor().level ).crystals );
	}
}
