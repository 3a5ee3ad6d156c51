/*
 * Lets the player build on an unbuilt bedrock floor by clicking it. Awake subscribes to the
 * camera's WombatManager clicks and OnDestroy unsubscribes, so a destroyed floor stops receiving
 * them. A qualifying click opens the construct-floor UI and turns off the build-floor hint.
 */
using UnityEngine;

public class EDFloorBehaviourBedrock : MonoBehaviour {

	public ED_BEDROCK_TYPES bedrockType;

	private EDFloor Floor;
	private WombatManager manager;
	private EDGame Game;

	void Awake () {
		Floor = GetComponent<EDFloor>();
		manager = Camera.main.GetComponent<WombatManager>();
		manager.onClick += Hook_Click;
		Game = (EDGame)manager.Game;
	}

	void OnDestroy () {
		if (manager != null) {
			manager.onClick -= Hook_Click;
		}
	}

	public void Hook_Click (object sender, WombatInputEvent e) {
		// Clicks are ignored while a spell is loaded, while the game is inactive, or when the
		// pointer moved, as in a drag.
		if (Game.SpellLoaded() || !Game.IsActive() || e.moved) {
			return;
		}
		if (Floor.dimensions.Contains(e.position)) {
			// Passes Callback_Click and this floor's depth to the event instead of calling it
			// directly.
			e.ValidateCallback(Callback_Click, transform.position.z);
		}
	}

	public void Callback_Click (WombatInputEvent e) {
		Game.GameUI.ShowConstructFloorUI(Floor);
		Game.GetHintManager().Deactivate(EDHintManager.ID_BUILD_FLOOR);
	}
}
