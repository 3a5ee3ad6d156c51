/*
 * Unit subtype whose Start runs the base Init to apply its default visual.
 */
using UnityEngine;

public class EDUnitPlunderer : EDUnitBase {

	void Start () {
		Init();
	}

	public void Init() {
		base.Init();
	}
}
