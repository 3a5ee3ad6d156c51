/*
 * Plunderer subtype whose Start just runs the inherited Init.
 */
using UnityEngine;

public class EDUnitGatherer : EDUnitPlunderer {

	void Start () {
		Init();
	}

	public void Init() {
		base.Init();
	}
}
