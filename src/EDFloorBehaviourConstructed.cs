/*
 * Binds the floor's label to its floor on Awake and exposes that label.
 */
using UnityEngine;

public class EDFloorBehaviourConstructed : MonoBehaviour {

	public EDUIFloorLabel floorLabel;

	void Awake () {
		floorLabel.SetFloor(GetComponent<EDFloor>());
	}

	public EDUIFloorLabel GetFloorLabel () {
		return floorLabel;
	}
}
