/*
 * Slot button for one floor prefab, with its display texts and an optional purchase requirement.
 * CanAccess is true without an active requirement and otherwise asks the game's purchase manager.
 */
using UnityEngine;

public class EDUIConstructFloorButton : EDUISlotButton {
	public GameObject floor;
	public string description;
	public string shortDescription;
	public string name;
	public EDRequireIAP requireIAP;

	void Start () {
		// The lock message is cleared before Init runs.
		this.emptyLockMsg = string.Empty;

		this.Init();
	}

	new void Awake () {
		this.Setup();
	}

	new void Update () {
		this.RenderUnlockUnimationManually();
	}

	public bool CanAccess (EDGame Game) {
		if (!this.requireIAP.active) {
			return true;
		}
		
		EDInAppPurchaseManager IAPAccess = Game.GetIAPManager();

		return IAPAccess.HasAccessTo(this.requireIAP);
	}
}
