/*
 * Confirm popup whose Awake and Start simply run the inherited Setup and Init.
 */
using UnityEngine;

public class EDUIInstructions : EDUIConfirm {

	// Use this for initialization
	void Start () {
		Init();
	}

	void Awake() {
		Setup();
	}

	public void Init() {
		base.Init();
	}
	public void Setup() {
		base.Setup();
	}
}
