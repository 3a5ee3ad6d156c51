/*
 * Floor-building panel. Setup finds buttonsCount slot buttons under "scroll" and wires them, the
 * OK, cancel and inspect buttons, and a show handler. Picking a slot fills the labels and sets OK
 * to Build or Unlock. OK then either builds the floor or asks for a purchase, and a successful
 * purchase result re-runs the lock check. Each show clears the selection, returns to the list view
 * and refreshes locks. The inspect button switches between the slot list and a floor info view.
 */
using UnityEngine;

public class EDUIConstructFloor : WombatElement {

	/// <summary>
	/// Children named construct-0 up to construct-(buttonsCount − 1) must exist under "scroll"; the
	/// default of 12 needs construct-0 through construct-11.
	/// </summary>
	public int buttonsCount = 12;

	private GameObject selectedFloor;

	private EDUIConstructFloorButton[] buttons;
	private EDUIConstructFloorButton selectedButton;

	private WombatLabel labelName;
	private WombatLabel labelDescription;
	private WombatLabel labelShortDescription;
	private WombatButton buttonCancel;
	private WombatButton buttonOk;
	private WombatButton buttonInspect;

	private EDUIFloorInfo floorInfo;
	private Transform scroll;

	private EDInAppPurchaseManager iapManager;
	
	void Start () {
		this.Init();
	}

	new void Awake () {
		this.Setup();
	}

	void OnDestroy () {
		this.Cleanup();
	}

	void Update () {
	}

	new public void Setup () {
		base.Setup();

		int i = 0;
		this.buttons = new EDUIConstructFloorButton[this.buttonsCount];
		this.scroll = transform.Find("scroll");

		for (i = 0; i < this.buttonsCount; i++) {
			this.buttons[i] = this.scroll.Find("construct-" + i).GetComponent<EDUIConstructFloorButton>();
			this.buttons[i].onClick += Hook_ConstructFloorButtonClick;
		}

		// Group is called once, on the first button, with the whole array.
		this.buttons[0].Group(this.buttons);
		this.labelName = this.FindChild<WombatLabel>("label-name");
		this.labelDescription = this.FindChild<WombatLabel>("label-description");
		this.labelShortDescription = this.FindChild<WombatLabel>("label-short-description");
		this.buttonOk = this.FindChild<WombatButton>("button-ok");
		this.buttonCancel = this.FindChild<WombatButton>("button-cancel");
		this.buttonInspect = this.FindChild<WombatButton>("button-creatures");
		this.floorInfo = this.FindChild<EDUIFloorInfo>("floor-info");

		this.buttonOk.onClick += Hook_BuildFloorButtonClick;
		this.buttonCancel.onClick += Hook_CancelButtonClick;
		// With the info view hidden, this opens it for the selected floor; with it shown, null
		// goes back to the list. If nothing is selected, null keeps the list view.
		this.buttonInspect.onClick += (object sender, WombatInputEvent e) => ToggleFloorInspect(!floorInfo.IsActive() ? this.selectedFloor : null);

		// The reset, return to list view and lock refresh run on every show.
		this.onShow += (object sender, WombatElementEvent e) => {
			Prepare();
			this.ToggleFloorInspect();
			this.UpdateContentLocks();
		};
	}

	/// <summary>
	/// Called from OnDestroy so that the purchase manager's event no longer calls into this panel.
	/// </summary>
	new public void Cleanup () {
		this.iapManager.onPurchaseResult -= Hook_IAPPurchaseResult;
	}

	new public void Init () {
		base.Init();

		// The purchase manager comes from the game, so Init must run after the manager is set.
		this.iapManager = ((EDGame)this.manager.Game).GetIAPManager();
		this.iapManager.onPurchaseResult += Hook_IAPPurchaseResult;
		this.floorInfo.Close();
	}
	
	public override void Prepare () {
		this.labelName.SetText("Select Type");
		this.labelDescription.SetText("Select the dungeon that you wish to build.");
		this.labelShortDescription.SetText(string.Empty);

		this.selectedFloor = null;
		this.buttonInspect.Close();

		if (selectedButton != null) {
			selectedButton.Deselect();
			this.selectedButton = null;
		}
	}

	/// <summary>
	/// A slot that is now accessible is unlocked. If it is the selected one, OK switches from
	/// Unlock to Build, for example after a purchase while the panel is open.
	/// </summary>
	public void UpdateContentLocks (bool playUnlockAnimation = false) {
		EDGame Game = (EDGame)this.manager.Game;

		foreach (EDUIConstructFloorButton b in this.buttons) {
			if (b.CanAccess(Game)) {
				b.ToggleLock(false, 0, playUnlockAnimation);
				
				if (b == this.selectedButton) {
					this.buttonOk.SetLabel("Build");
				}
			} else {
				b.ToggleLock(true);
			}
		}
	}

	/// <summary>
	/// Only an OK result refreshes locks; other results leave them unchanged.
	/// </summary>
	public void Hook_IAPPurchaseResult (object sender, EDIAPEvent e) {
		if (e.code == EDIAP_CALLBACK_CODE.OK) {
			UpdateContentLocks();
		}
	}

	public void Hook_ConstructFloorButtonClick (object sender, WombatInputEvent e) {
		EDUIConstructFloorButton FloorButton = sender as EDUIConstructFloorButton;
		// Locked slots can be selected too, and their texts show as usual.
		FloorButton.Select();

		this.selectedButton = FloorButton;
		this.selectedFloor = FloorButton.floor;

		this.labelName.SetText(FloorButton.name);
		this.labelDescription.SetText(FloorButton.description);
		this.labelShortDescription.SetText(FloorButton.shortDescription);
		
		if (FloorButton.locked) {
			this.buttonOk.SetLabel("Unlock");
		} else {
			this.buttonOk.SetLabel("Build");
		}

		this.buttonInspect.Show();
		this.buttonInspect.UpdateBounds();
	}
	
	public void Hook_BuildFloorButtonClick (object sender, WombatInputEvent e) {
		EDGame Game = (EDGame)this.manager.Game;

		// Unity's object test is false for null or destroyed objects, so both a floor and a slot
		// must be picked.
		if (this.selectedFloor && this.selectedButton) {
			if (!this.selectedButton.locked) {
				Game.ConstructFloor(this.selectedFloor);
				Game.GameUI.HideConstructFloorUI();
			} else {
				// The product id is captured before the confirmation opens. The purchase starts
				// only when confirmed, and the unlock then arrives through Hook_IAPPurchaseResult.
				string productId = this.selectedButton.requireIAP.productId;

				Game.GameUI.RequireConfirmIAP(productId, delegate(object a, WombatElementEvent b) {
					EDInAppPurchaseManager IAPAccess = Game.GetIAPManager();

					IAPAccess.Purchase(productId);
				});
			}
		} else {
			Game.GameUI.NotifyFailure("You need to select a dungeon to build.");
		}
	}
	
	public void Hook_CancelButtonClick (object sender, WombatInputEvent e) {
		EDGame Game = (EDGame)this.manager.Game;
		Game.GameUI.HideConstructFloorUI();
	}

	/// <summary>
	/// Null shows the slot list and labels the button Creatures. A prefab hides the list, opens
	/// section 0 of the info view for that floor and labels the button Dungeons.
	/// </summary>
	public void ToggleFloorInspect (GameObject prefab = null) {
		if (prefab == null) {
			this.scroll.gameObject.SetActive(true);
			this.floorInfo.Close();
			this.buttonInspect.SetLabel("Creatures");
		} else {
			this.scroll.gameObject.SetActive(false);
			this.floorInfo.Show();
			this.floorInfo.ToggleSection(0);
			this.floorInfo.SetFloor(prefab);
			this.buttonInspect.SetLabel("Dungeons");
		}
	}
}
