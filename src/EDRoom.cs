/*
 * Gives the room's size from its renderer's world-space bounds, and fetches the main camera's
 * WombatManager on Awake.
 */
using UnityEngine;

public class EDRoom : EDGameEntity {
	private WombatManager manager;

	void Awake () {
		manager = Camera.main.GetComponent<WombatManager>();
	}

	public float Height () {
		return renderer.bounds.size.y;
	}

	public float Width () {
		return renderer.bounds.size.x;
	}
}
