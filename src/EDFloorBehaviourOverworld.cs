/*
 * Shows the town fire for a stage; None hides both fire objects.
 */
using UnityEngine;

public class EDFloorBehaviourOverworld : MonoBehaviour {

	public GameObject fireMedium;
	public GameObject fireFull;

	public void SetFireStage (ED_TOWN_FIRE_STAGE stage) {
		fireMedium.SetActive(stage == ED_TOWN_FIRE_STAGE.Medium);
		fireFull.SetActive(stage == ED_TOWN_FIRE_STAGE.Full);
	}
}
